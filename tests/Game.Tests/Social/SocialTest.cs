using System.Collections.Generic;
using Epic.DataCommon.Types;
using Game.Tests.Modes;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// A test of the social screens: the program played as a new player ("Arthur"), whom the test brings into
    /// the home town (Play), and other players who sign in on peers of their own.
    /// </summary>
    public abstract class SocialTest : ModesTest
    {
        /// <summary>Another player, signed in as a guest with that party name.</summary>
        protected OtherPlayer Other(string name)
        {
            OtherPlayer other = new OtherPlayer(name);
            other.Id = new List<GameServer.Account>(Accounts.Values).Find(account => account.PartyName == name).Id;
            return other;
        }

        /// <summary>A quest that the server holds for the player, and the quest list asked for, as the user info brings it.</summary>
        protected void Quest<T>(long id, QuestType type, NpcType npc, int state, params object[] data) where T : Epic.Data.Common.QuestModel.BaseQuest, new()
        {
            ServerQuest<T>(id, type, npc, state, data);
            CustomNetwork.RequestQuestList();
            EngineHost.RunFrames(3);
        }

        /// <summary>A tap on the button of that name (its UIButtonMessage), as UICamera sends one.</summary>
        protected static void Press(string button)
        {
            GameObject found = GameObject.Find(button);
            Assert.NotNull(found);
            EngineHost.tapHandler(found);
            EngineHost.RunFor(1);
        }

        /// <summary>The texts of the labels under the object, in order.</summary>
        protected static List<string> Texts(Component parent)
        {
            return new List<UILabel>(parent.GetComponentsInChildren<UILabel>()).ConvertAll(label => label.text);
        }

        /// <summary>Opens a player's profile, as a tap on his name does.</summary>
        protected static UIProfile Profile(long id)
        {
            UIManager.Instance.ShowProfile(id);
            EngineHost.RunFor(1);
            return Find<UIProfile>();
        }

        /// <summary>Opens the leader's own profile by his avatar, as the player does.</summary>
        protected static UIProfile OwnProfile()
        {
            Find<HeroUIStats>().SendMessage("ShowProfile");
            EngineHost.RunFor(1);
            return Find<UIProfile>();
        }
    }
}
