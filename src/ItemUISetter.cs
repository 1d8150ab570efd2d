/*
 * Maps resource-like item types to sprite names and localization keys for UI display. The public
 * sprite names are also read by EnumExtensions.SpriteName for quest rewards, so renaming them
 * changes both places. Both methods cover the same six base item types and report anything else as
 * unhandled.
 */
using UnityEngine;

using Epic.DataCommon.Types;

public class ItemUISetter : MonoBehaviour
{
	public const string SPRITE_GOLD = "gold";
	public const string SPRITE_CRYSTAL = "crystals";
	public const string SPRITE_TEETH = "dr_tooth";
	public const string SPRITE_EXP = "xp";
	/// <summary>
	/// Private, unlike the other sprite names, so only this class uses the score sprite.
	/// </summary>
	private const string SPRITE_SCORE = "score";
	public const string SPRITE_REPUTATION = "glory";


	private const string LANG_KEY_GOLD = "Gold";
	private const string LANG_KEY_CRYSTAL = "Crystal";
	private const string LANG_KEY_TEETH = "Teeth";
	private const string LANG_KEY_EXP = "XP";
	private const string LANG_KEY_SCORE = "Score";
	private const string LANG_KEY_REPUTATION = "Glory";


	/// <summary>
	/// Sets the icon's sprite for the six resource types and returns true; any other item returns
	/// false and leaves the icon unchanged, so the caller must set it another way.
	/// </summary>
	public static bool SetSpriteImage(InvGameItem item, UISprite icon)
	{
		bool result = true;

		// The item's baseItemID is cast to BaseItemType, so it must use the same numbering as that
		// enum.
		switch ((BaseItemType)item.baseItemID)
		{
			case BaseItemType.Gold:
				icon.spriteName = SPRITE_GOLD;
				break;

			case BaseItemType.Crystals:
				icon.spriteName = SPRITE_CRYSTAL;
				break;

			case BaseItemType.Teeth:
				icon.spriteName = SPRITE_TEETH;
				break;

			case BaseItemType.Experience:
				icon.spriteName = SPRITE_EXP;
				break;

			case BaseItemType.Score:
				icon.spriteName = SPRITE_SCORE;
				break;

			case BaseItemType.Reputation:
				icon.spriteName = SPRITE_REPUTATION;
				break;

			default:
				result = false;
				break;
		}

		return result;
	}

	public static string GetLangKey(BaseItemType type)
	{
		switch(type)
		{
			case BaseItemType.Gold:
				return LANG_KEY_GOLD;

			case BaseItemType.Crystals:
				return LANG_KEY_CRYSTAL;

			case BaseItemType.Teeth:
				return LANG_KEY_TEETH;

			case BaseItemType.Experience:
				return LANG_KEY_EXP;

			case BaseItemType.Score:
				return LANG_KEY_SCORE;

			case BaseItemType.Reputation:
				return LANG_KEY_REPUTATION;

			default:
				// Unmapped types log a warning and fall through to return null, so callers must
				// handle a missing key.
				Log.w("Can't find lnaguage key for: {0}", type);
				break;
		}

		return null;
	}
}
