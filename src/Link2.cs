/*
 * Opens a fixed web address in a new browser tab, in the same two ways as Link.
 */
using UnityEngine;
using System.Runtime.InteropServices;
 
public class Link2 : MonoBehaviour {
	
    public void OpenLinkJS()
    {
        // Runs the window.open script in the hosting page through ExternalEval.
        Application.ExternalEval("window.open(\"http://www.portal.example/play/horror.html\")");
    }


	/// <summary>
	/// The native function must be built into the player, so this call fails on platforms that lack
	/// it.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void openWindow(string url);
	
	
	public void OpenLinkJSPlugin()
	{
		openWindow("http://www.portal.example/play/horror.html");
	}
	
}
