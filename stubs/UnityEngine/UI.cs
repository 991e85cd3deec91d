// A plain stand-in for the Unity engine's UI: widgets that hold what they would show.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite;

        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Slider : Behaviour
    {
        float m_Value;
        public float minValue = 0f, maxValue = 1f;
        /// <summary>
        /// Setting value only clamps here, unlike Unity, which also invokes onValueChanged;
        /// changing minValue or maxValue later does not re-clamp the current value, as Unity does.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1f;
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
