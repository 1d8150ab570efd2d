using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The screen of an NPC that talks before it serves (ScreenController's NPCScreen): its name as the
/// title and what it says, and its button on to the NPC's own screen; the NPC's kind picks the footer
/// (ScreenController.SetupFooter).
/// </summary>
public class NPCScreenUI : UIScreen
{
    public UILabel phraseLabel;

    [HideInInspector]
    public NpcType npcType;

    private NPC npc;

    public override void Open(object[] param)
    {
        npc = (NPC)param[0];
        npcType = npc.npcType;
        title = npcType.Name();
        phraseLabel.text = npc.ScreenPhrase;
    }

    /// <summary>The screen's button: on to what the NPC serves, its own screen (the weaponsmith's crafting list).</summary>
    private void OnNpcButtonClick()
    {
        ScreenController.LoadScreen(npc.screenName);
    }
}
