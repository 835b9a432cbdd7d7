/*
 * Runs a slideshow of four child images, showing one at a time. Start caches the images and shows
 * the first, Update advances a timer, and ChangeScreenshot switches to the next image whenever the
 * timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowScreenshot : MonoBehaviour 
{

	private Image screenshot1 = null;
	private Image screenshot2 = null;
	private Image screenshot3 = null;
	private Image screenshot4 = null;

	private TimedTask2 screenshotTimer = new TimedTask2(true, 3.0f);
	/// <summary>
	/// Starts at 4 so that the first ChangeScreenshot call in Start wraps it to 1 and shows the
	/// first image.
	/// </summary>
	private int screenshotID = 4;

	private void Start()
	{
			screenshot1 = transform.Find ("ImageScreenshot1").GetComponent <Image>();
			screenshot2 = transform.Find ("ImageScreenshot2").GetComponent <Image>();
			screenshot3 = transform.Find ("ImageScreenshot3").GetComponent <Image>();
			screenshot4 = transform.Find ("ImageScreenshot4").GetComponent <Image>();

			// Must follow the lookups above, because ChangeScreenshot uses all four images.
			ChangeScreenshot();
	}

	private void Update()
	{
		if(screenshotTimer.GetActive())
		{
			screenshotTimer.AddTime();
			if(screenshotTimer.IsTimeUp())
			{
				screenshotTimer.Reset();
				ChangeScreenshot();
			}
		}
	}

	public void ChangeScreenshot()
	{
		// For example, 4 becomes 5, which wraps back to 1, so the index cycles 1, 2, 3, 4.
		screenshotID++;
		if(screenshotID > 4)
		{
			screenshotID = 1;
		}

		// Hiding all four first leaves only the selected image visible.
		screenshot1.gameObject.SetActive (false);
		screenshot2.gameObject.SetActive (false);
		screenshot3.gameObject.SetActive (false);
		screenshot4.gameObject.SetActive (false);

		if(screenshotID == 1)
		{
			screenshot1.gameObject.SetActive (true);
		}
		else if(screenshotID == 2)
		{
			screenshot2.gameObject.SetActive (true);
		}
		else if(screenshotID == 3)
		{
			screenshot3.gameObject.SetActive (true);
		}
		else if(screenshotID == 4)
		{
			screenshot4.gameObject.SetActive (true);
		}
		else
		{
			screenshot1.gameObject.SetActive (true);
		}
	}

}
