/*
 * Writes a price into a Text component, grouping digits by threes with spaces. For example,
 * 1234567 becomes "1 234 567".
 */
using UnityEngine;
using UnityEngine.UI;

public class ConvertString : MonoBehaviour {

	public static void PriceLabel(GameObject label, int _price)
	{
		if (label.GetComponent<Text>() != null)
		{

			// The "#" placeholders print nothing for zero, so zero is written directly.
			if (_price == 0)
				label.GetComponent<Text>().text = "0";
			else
				label.GetComponent<Text>().text = string.Format("{0:### ### ### ###}", _price).Trim();
		}
	}
}
