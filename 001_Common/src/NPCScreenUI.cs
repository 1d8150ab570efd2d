using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The screen of an NPC that talks before it serves (ScreenController's NPCScreen): its name as the
/// title and what it says; the NPC's kind picks the footer (ScreenController.SetupFooter).
/// </summary>
public class NPCScreenUI : UIScreen
{
    public UILabel phraseLabel;

    [HideInInspector]
    public NpcType npcType;

    public override void Open(object[] param)
    {
        NPC npc = (NPC)param[0];
        npcType = npc.npcType;
        title = npcType.Name();
        phraseLabel.text = npc.ScreenPhrase;
    }
}
