/*
 * Asks for a number. ShowPopup stores a callback from the parameters, and OK parses the field as a
 * long, passes it to the callback and closes. Text that doesn't parse leaves the popup open and
 * calls nothing.
 */
using System.Collections.Generic;
using LORVAFEN.Core;
using LORVAFEN.Models;
using LORVAFEN.UI;
using LORVAFEN.Views;
using UnityEngine;
using UnityEngine.UI;

public class InputPopup : Popup
{
	public const string InputCallbackKey = "input_callback_key";
	
	public InputField InputField;
	
	private System.Action<long> _cb;

	public override void Init()
	{
		base.Init();
	}

	public override void ShowPopup(Dictionary<string, object> param)
	{
		if (param != null)
		{
			// Cast by indexer, so the key must exist whenever param isn't null.
			_cb = (System.Action<long>) param[InputCallbackKey];
		}
	}

	public void OnOkClicked()
	{
		long val = 0;
		string text = InputField.text;
		if (long.TryParse(text, out val))
		{
			if (_cb != null)
			{
				_cb(val);
			}
			
			ClosePopup(CallBackIndex.None);
		}
	}

	public void OnBtnCloseClicked()
	{
		ClosePopup(CallBackIndex.None);
	}

	public override void Back()
	{
		base.Back();

		OnBtnCloseClicked();
	}
}
