// What the scene editor does: makes objects in code and gives each still-empty UI field a child
// object, or a blank placeholder for art (sprites, fonts, clips, materials).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Build
{
    /// <summary>
    /// Types that Fill answers with a child object carrying that component; the match is by exact
    /// type, so a field declared as a base or derived type of these gets nothing.
    /// </summary>
    static readonly Type[] Widgets =
    {
        typeof(Text), typeof(Image), typeof(Slider), typeof(InputField), typeof(CanvasGroup), typeof(ScrollRect),
        typeof(Button), typeof(Canvas), typeof(AudioSource), typeof(ParticleSystem), typeof(Camera),
    };

    public static GameObject Make(string name, Transform parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale at their defaults, so
        // each made child sits at its parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static T Make<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>A popup: its own CanvasGroup is the fadeManager that shows and hides it.</summary>
    public static T Popup<T>(string name, Transform parent) where T : PopupBase
    {
        GameObject go = Make(name, parent);
        var group = go.AddComponent<CanvasGroup>();
        T popup = go.AddComponent<T>();
        popup.fadeManager = group;
        // The CanvasGroup is assigned before Fill runs, so Fill sees fadeManager as set and leaves
        // it; every other empty field gets a child under the popup.
        return Fill(popup);
    }

    public static T Art<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    /// <summary>Every public field still empty that holds a widget, an object or art gets one.</summary>
    public static T Fill<T>(T component) where T : Component
    {
        // Walks from the runtime type up through its bases, stopping before MonoBehaviour;
        // DeclaredOnly makes each level list only its own fields, so no field is visited twice.
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // The as-cast brings Unity's own null check, so a field holding a destroyed object
                // counts as empty; fields of other types also read as null here, but they match no
                // branch below and stay untouched.
                if (f.IsDefined(typeof(HideInInspector)) || f.GetValue(component) as Object != null) continue;
                Type type = f.FieldType;
                if (type == typeof(GameObject)) f.SetValue(component, Make(f.Name, component.transform));
                else if (type == typeof(Transform)) f.SetValue(component, Make(f.Name, component.transform).transform);
                else if (Widgets.Contains(type)) f.SetValue(component, Make(f.Name, component.transform).AddComponent(type));
                else if (type == typeof(AudioMixerGroup)) f.SetValue(component, new AudioMixerGroup { name = f.Name, audioMixer = Art<AudioMixer>(f.Name) });
                else if (type == typeof(Sprite) || type == typeof(Font) || type == typeof(AudioClip) || type == typeof(Material))
                {
                    var art = (Object)Activator.CreateInstance(type);
                    art.name = f.Name;
                    f.SetValue(component, art);
                }
            }
        }
        return component;
    }

    public static AudioClip[] Clips(string name, int count)
    {
        // Names run from name0 to name(count-1), so Clips("tap", 2) gives tap0 and tap1; a count
        // of zero gives an empty array.
        return Enumerable.Range(0, count).Select(i => Art<AudioClip>(name + i)).ToArray();
    }
}
