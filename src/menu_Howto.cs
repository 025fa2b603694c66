/*
 * Shows help pages chosen by _Page, using language-suffixed sprite names. When SetSprite reports
 * that the localized sprite is missing, it falls back to the English one.
 */
using UnityEngine;

public class menu_Howto : Popup_basic
{
	private void Start()
	{
		this.HelpPage();
	}

	private void Update()
	{
	}

	private void NextHelp()
	{
		// Wraps modulo 2, so the pages alternate 0, 1, 0.
		this._Page = (this._Page + 1) % 2;
		this.HelpPage();
	}

	private void HelpPage()
	{
		if (!this.nextbuttonText.SetSprite("but_txt_next_" + SaveLoad.instance.Get_LangName()))
		{
			this.nextbuttonText.SetSprite("but_txt_next_en");
		}
		switch (this._Page)
		{
		// Page 0 shows the localized control overlay over a shared image. Page 1 hides the overlay
		// and uses a localized full image.
		case 0:
			this.controlText.gameObject.SetActive(true);
			if (!this.controlText.SetSprite("image_help_1_" + SaveLoad.instance.Get_LangName()))
			{
				this.controlText.SetSprite("image_help_1_en");
			}
			this.helpImg.SetSprite("image_help_1");
			this.helpImg.transform.localPosition = new Vector3(0f, this.helpImg.transform.localPosition.y, this.helpImg.transform.localPosition.z);
			break;
		case 1:
			this.controlText.gameObject.SetActive(false);
			if (!this.helpImg.SetSprite("image_help_2_" + SaveLoad.instance.Get_LangName()))
			{
				this.helpImg.SetSprite("image_help_2_en");
			}
			this.helpImg.transform.localPosition = new Vector3(0f, this.helpImg.transform.localPosition.y, this.helpImg.transform.localPosition.z);
			break;
		case 2:
			this.controlText.gameObject.SetActive(false);
			if (!this.helpImg.SetSprite("image_help_3_" + SaveLoad.instance.Get_LangName()))
			{
				this.helpImg.SetSprite("image_help_3_en");
			}
			this.helpImg.transform.localPosition = new Vector3(0f, this.helpImg.transform.localPosition.y, this.helpImg.transform.localPosition.z);
			break;
		}
	}

	private int _Page;

	public tk2dSprite controlText;

	public tk2dSprite helpImg;

	public tk2dSprite nextbuttonText;
}
