/*
 * On click, adds the BugReport prefab beside InfoPanel and shifts it in z by the panel's z minus
 * 5.
 */
using UnityEngine;

public class ReportBug : MonoBehaviour 
{
	public GameObject InfoPanel;

	void OnClick()
	{
		var report_bug_loader = (GameObject)Resources.Load("BugReport");
		var report_bug = NGUITools.AddChild(InfoPanel.transform.parent.gameObject, report_bug_loader);
		report_bug.transform.localPosition += new Vector3(0, 0, InfoPanel.transform.localPosition.z - 5);
	}
}
