/*
 * Reads the screen's pixel size once on Start and sets mainCamera's viewport rect from a fixed
 * table keyed by the width-to-height ratio. Ratios are compared as invariant-culture strings cut
 * to four characters, so two decimals are kept by truncation, not rounding. Portrait screens get
 * full height, a width from the table and a horizontal offset; landscape screens get full width
 * and a height from the table. A ratio not in the table leaves the rect as it was.
 */
using UnityEngine;
using System.Globalization;

public class FixedRatio : MonoBehaviour
{

	private float targetWidth;

	private float targetHeight;

	/// <summary>
	/// Must be assigned before Start runs, since ComputeSize writes its rect.
	/// </summary>
	public Camera mainCamera;

	void Start()
	{
		ComputeSize();
	}

	private void ComputeSize()
	{
		//手机实际大小
		targetHeight = Screen.height;
		targetWidth = Screen.width;

		//竖屏模式
		if (targetWidth < targetHeight)
		{
			string ratio4_3 = (4f / 6f).ToString(CultureInfo.InvariantCulture);
			string ratio16_10 = (6.25f / 10f).ToString(CultureInfo.InvariantCulture);
			string ratio16_9 = (9f / 16f).ToString(CultureInfo.InvariantCulture);
			string ratio3_4 = (3f / 4f).ToString(CultureInfo.InvariantCulture);
			string ratio37_64 = (37f / 64f).ToString(CultureInfo.InvariantCulture);
			string ratio3_5 = (3f / 5f).ToString(CultureInfo.InvariantCulture);

			ratio4_3 = ratio4_3.Substring(0, 4);
			ratio16_10 = ratio16_10.Substring(0, 4);
			ratio16_9 = ratio16_9.Substring(0, 4);
			ratio3_4 = ratio3_4.Substring(0, 4);
			ratio37_64 = ratio37_64.Substring(0, 4);
			if (ratio3_5.Length > 3)
			{
				ratio3_5 = ratio3_5.Substring(0, 4);
			}
			// These literals catch ratios that truncate just under a table entry, e.g. 0.7499
			// gives "0.74" rather than "0.75".
			string ratio4_32 = "0.74";
			string ratio3_52 = "0.59";
			//标准： 宽/高
			float std = 9f / 16f;  //0.5625

			// Offset is measured against 9:16. For 1080x1920, 0.5625/0.5625 - 1 = 0, so x = 0. For
			// a 0.75 ratio, x = (1.333 - 1)/2 ≈ 0.167.
			float x = (targetWidth / targetHeight / std - 1f) / 2;

			string realRatio = (targetWidth / targetHeight).ToString(CultureInfo.InvariantCulture);
			// Strings of three characters or fewer, such as "0.6", stay whole so they can equal an
			// uncut table entry like ratio3_5.
			if (realRatio.Length > 3)
			{
				realRatio = realRatio.Substring(0, 4);
			}

			//把min_y设置为0
			if (realRatio.Equals(ratio4_3))
			{
				mainCamera.rect = new Rect(x, 0f, 0.84f, 1f);
			} else if (realRatio.Equals(ratio16_10)) {
				mainCamera.rect = new Rect(x, 0f, 0.89f, 1f);
			} else if (realRatio.Equals(ratio16_9)) {
				// 1080x1920 gives "0.5625", cut to "0.56", the same as 9/16.
				mainCamera.rect = new Rect(x, 0f, 0.99f, 1f);
			} else if (realRatio.Equals(ratio3_4) || realRatio.Equals(ratio4_32)) {
				mainCamera.rect = new Rect(x, 0f, 0.75f, 1f);
			} else if (realRatio.Equals(ratio37_64)) {
				mainCamera.rect = new Rect(x, 0f, 0.95f, 1f);
			} else if (realRatio.Equals(ratio3_5) || realRatio.Equals(ratio3_52)) {
				mainCamera.rect = new Rect(x, 0f, 0.93f, 1f);
			}
			//横屏模式
		} else {
			string ratio3_2 = (1.5f).ToString(CultureInfo.InvariantCulture);
			string ratio16_102 = (1.6f).ToString(CultureInfo.InvariantCulture);
			string ratio16_92 = (16f / 9f).ToString(CultureInfo.InvariantCulture);
			string ratio4_32_5 = (4f / 3f).ToString(CultureInfo.InvariantCulture);
			string ratio32_9 = (2.88f / 1.6875f).ToString(CultureInfo.InvariantCulture);
			string ratio5_3 = (5f / 3f).ToString(CultureInfo.InvariantCulture);
			// These literals catch ratios that truncate beside an entry: 1.5012 gives "1.50",
			// while 1.5 itself prints as "1.5".
			string ratio5_32 = "1.59";
			string ratio1_52 = "1.50";

			if (ratio3_2.Length > 3)
			{
				ratio3_2 = ratio3_2.Substring(0, 4);
			}


			if (ratio16_102.Length > 3)
			{
				ratio16_102 = ratio16_102.Substring(0, 4);
			}


			if (ratio16_92.Length > 3)
			{
				ratio16_92 = ratio16_92.Substring(0, 4);
			}


			if (ratio4_32_5.Length > 3)
			{
				ratio4_32_5 = ratio4_32_5.Substring(0, 4);
			}


			if (ratio32_9.Length > 3)
			{
				ratio32_9 = ratio32_9.Substring(0, 4);
			}


			if (ratio5_3.Length > 3)
			{
				ratio5_3 = ratio5_3.Substring(0, 4);
			}

			string realRatio = (targetWidth / targetHeight).ToString(CultureInfo.InvariantCulture);
			if (realRatio.Length > 3)
			{
				realRatio = realRatio.Substring(0, 4);
			}

			float x = 0f;
			float y = 0f;

			if (realRatio.Equals(ratio3_2) || realRatio.Equals(ratio1_52))
			{
				mainCamera.rect = new Rect(x, y, 1f, 0.845f);
			} else if (realRatio.Equals(ratio16_102) || realRatio.Equals(ratio5_32)) {
				mainCamera.rect = new Rect(x, y, 1f, 0.9f);
			} else if (realRatio.Equals(ratio16_92)) {
				// 1920x1080 gives 1.777..., cut to "1.77", the same as 16/9, so the camera fills
				// the screen.
				mainCamera.rect = new Rect(x, y, 1f, 1f);
			} else if (realRatio.Equals(ratio4_32_5)) {
				mainCamera.rect = new Rect(x, y, 1f, 0.745f);
			} else if (realRatio.Equals(ratio32_9)) {
				mainCamera.rect = new Rect(x, y, 1f, 0.95f);
			} else if (realRatio.Equals(ratio5_3)) {
				mainCamera.rect = new Rect(x, y, 1f, 0.94f);
			}
		}
        
	}
}
