/*
 * On the tenth press inside the window it adds 10,000,000 money and calls Buy(4). Update grows the
 * timer by 0.01 per frame while presses are counted and clears them once it passes 5, which takes
 * about 500 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cheat : MonoBehaviour
{
	public static Cheat Instance;
	private float timer = 0;
	int countPress = 0;
	void Start()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}
	void OnPress(bool isPress)
	{
		if (isPress)
		{
			countPress++;
			if (countPress == 10)
			{
				print("cheatCode");
				Characteristics.AddMoney(10000000);
				StartInitialiser.Instance._InappController.Buy(4);
				countPress = 0;
			}
		}
		
		
	}

	void Update()
	{
		if (countPress > 0)
		{
			timer += 0.01f;
			if (timer > 5)
			{
				countPress = 0;
				timer = 0;
			}
		}
		else
		{
			timer = 0;
		}
		
	}
}
