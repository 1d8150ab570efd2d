/*
 * Holds the header's title label and its back and close buttons.
 */
using UnityEngine;

public class Header : MonoBehaviour {
	public UILabel titleLabel;
	public UIButton backButton;
	public UIButton closeButton;
}
