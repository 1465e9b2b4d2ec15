/*
 * A view that adds nothing to DefaultView, passing its entry parameters straight to the base
 * class.
 */
using System.Collections.Generic;

using LORVAFEN.Models;
using LORVAFEN.Controllers;
using LORVAFEN.UI;
using LORVAFEN.Views;


public class DebugRequestView : DefaultView
{
	#region MVC
	public override void OnEnterView(Dictionary<string, object> param = null)
	{
		base.OnEnterView(param);
	}
	#endregion
}
