using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    /// <summary>P1-P6: the main menu's jobs against the game-server stand-in.</summary>
    public class MainMenuTests : MainMenuTest
    {
        [Fact]
        public void GuestLogInFillsTheAccountFromTheUserInfo()
        {
            LogInAsGuest();
            ChooseName("Arthur");
            // Create an account and confirm the leader, then push progress to the server. The
            // cheat, one tower run to floor 6 and a first desert dungeon level are all sent, and a
            // second of frames lets the replies arrive before logging out.
            Tap("SelectHeroSection.OnConfirm");
            CustomNetwork.RequestCheat(1000, 4);
            CustomNetwork.RequestFinishTowerLevel(6, 30f, true);
            CustomNetwork.RequestUnlockTheDungeon(DungeonType.Desert);
            CustomNetwork.RequestFinishDungeonLevel((byte)DungeonType.Desert, 0, 0, 0, true);
            EngineHost.RunFor(1);
            Tap("ChooseHeroMenu.OnLogoutClick");
            Assert.Null(AccountState.CurrentHero);

            // Logging in again reloads the whole account from the server, so every assertion below
            // checks what the server kept.
            LogInAsGuest();

            // The tower's six floors paid their reward and left their score.
            Funds towerReward;
            int towerScore;
            // The expected tower reward and score come from the same helper the game uses, rather
            // than from fixed numbers.
            FinishTowerLevelHelper.GetReward(1, 6, out towerReward, out towerScore, true);
            Assert.Equal("Arthur", AccountState.PartyName);
            // Gold and the second currency are the starting 2500 and 5 plus the tower reward, so
            // the cheat added no funds.
            Assert.Equal(new Funds(2500, 5) + towerReward, AccountState.Funds);
            Assert.Equal(4, AccountState.FinishedLevel);
            Assert.Equal(3, AccountState.GetMyHeroes().Count);
            Assert.Equal(HeroType.AxeMan, AccountState.CurrentHero.Type);
            // The test expects the cheat's 1000 and 4 to come back as the leader's experience and
            // the finished level.
            Assert.Equal(1000, AccountState.CurrentHero.Exp);
            Assert.Equal(6, InfinityTowerGameManager.maxFloor);
            Assert.Equal(towerScore, InfinityTowerGameManager.score);
            Assert.Equal(2, LevelDungeonGameManager.Progress[DungeonLevelHelper.DungeonTypes.IndexOf(DungeonType.Desert)].LevelNumber);
            Assert.Empty(PromotionManager.oneTimePromoBought);
            Assert.Empty(AccountState.serverQuests);
        }

        [Fact]
        public void PartyNameIsCheckedThenRegisteredOnTheServer()
        {
            LogInAsGuest();

            // The two-letter name is refused in the menu itself: requestId stays 0 and the name
            // screen stays open.
            ChooseName("ab");
            Assert.Equal(0, CustomNetwork.requestId);
            Assert.True(menu.enterNameScreen.activeSelf);

            menu.heroNameInput.text = "Arthur";
            // The second attempt uses the name section's own create button rather than
            // ChooseHeroMenu's.
            Tap("EnterNameSection.OnCreateClick");
            Assert.Equal("Arthur", AccountState.PartyName);
            Assert.True(AccountState.LocalSettings.NameChosen);
            Assert.True(menu.selectHeroSection.gameObject.activeSelf);
        }

        [Fact]
        public void NameThatAnotherAccountHoldsIsRefused()
        {
            LogInAsGuest();
            ChooseName("Arthur");
            Tap("ChooseHeroMenu.OnLogoutClick");
            // Deleting the stored token makes the next guest log-in come back as a new account,
            // which opens the name screen.
            Keys.DeleteKey("Token");

            LogInAsGuest();
            ChooseName("Arthur");

            Assert.False(AccountState.LocalSettings.NameChosen);
            Assert.True(menu.enterNameScreen.activeSelf);
            // The name taken by the first account is refused, so this account stays unnamed.
            Assert.NotEqual("Arthur", AccountState.PartyName);
        }

        [Fact]
        public void LeaderIsChosenThenChanged()
        {
            LogInAsGuest();
            ChooseName("Arthur");
            Tap("SelectHeroSection.OnConfirm");
            Assert.True(menu.mainScreen.activeSelf);
            // A new account leads with the AxeMan.
            Assert.Equal(HeroType.AxeMan, AccountState.CurrentHero.Type);

            Tap("ChooseHeroMenu.OnChangeClick");
            // The "Object/Component" form taps the UIHeroBlock on the object named SwordsMan.
            Tap("SwordsMan/UIHeroBlock.OnClick");
            Tap("SelectHeroSection.OnConfirm");

            Assert.True(menu.mainScreen.activeSelf);
            Assert.Equal(HeroType.SwordsMan, AccountState.CurrentHero.Type);
            // The previous leader stays in the new leader's party.
            Assert.Contains(AccountState.GetHeroIdByType(HeroType.AxeMan), AccountState.CurrentHero.Party.ConvertAll(hero => hero.Id));
        }

        [Fact]
        public void SocialAccountIsConnectedWithItsBonusThenDisconnected()
        {
            LogInAsGuest();
            ChooseName("Arthur");
            Tap("SelectHeroSection.OnConfirm");
            Tap("ChooseHeroMenu.OnSocialConnectClick");

            Tap("SocialConnectSection.OnFacebookClick");
            Assert.True(CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook));
            // Connecting pays the bonus crystals once, on top of the default amount.
            Assert.True(CredentialsManager.Instance.SocialBonusReceived);
            Assert.Equal(GameParams.DefaultCrystal + SocialHelper.ConnectBonusCrystals, AccountState.Funds.Crystal);
            Assert.Equal("Disconnect", menu.socialConnectSection.facebookButtonLabel.text);

            // A second tap on the same button disconnects, and the label switches back.
            Tap("SocialConnectSection.OnFacebookClick");
            Assert.False(CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook));
            Assert.Equal("Connect", menu.socialConnectSection.facebookButtonLabel.text);
        }

        [Fact]
        public void FirstFacebookLogInMakesAnAccountWithTheWelcomeBonus()
        {
            Tap("LoginSection.OnLoginFacebookClick");
            // A first Facebook log-in creates a fresh account and ends with the bonus alert, which
            // RunUntil waits for.
            Assert.True(RunUntil(() => Find<AlertView>() != null));

            Assert.Equal(GameParams.DefaultCrystal + SocialHelper.ConnectBonusCrystals, AccountState.Funds.Crystal);
            Assert.True(CredentialsManager.Instance.SocialBonusReceived);
            Assert.Equal(Language.Get("MainMenu.Connect.Bonus.Title"), Find<AlertView>().header.text);
        }

        [Fact]
        public void LockedHeroIsUnlockedForItsPrice()
        {
            LogInAsGuest();
            ChooseName("Arthur");
            Tap("SelectHeroSection.OnConfirm");
            Tap("ChooseHeroMenu.OnSocialConnectClick");
            // Connecting Facebook first adds the bonus crystals before the unlock is attempted.
            Tap("SocialConnectSection.OnFacebookClick");
            Tap("SocialConnectSection.OnCloseClick");
            Tap("ChooseHeroMenu.OnChangeClick");
            Tap("Mage/UIHeroBlock.OnClick");
            Assert.True(AccountState.HeroIsLocked(HeroType.Mage));
            int crystals = AccountState.Funds.Crystal;

            Tap("SelectHeroSection.OnUnlock");
            // The unlock asks for confirmation, and the DelegateButton tap gives it.
            Tap("DelegateButton.OnClick");

            Assert.False(AccountState.HeroIsLocked(HeroType.Mage));
            Assert.Equal(4, AccountState.GetMyHeroes().Count);
            // The unlock costs 100 crystals and adds a fourth hero.
            Assert.Equal(crystals - 100, AccountState.Funds.Crystal);
        }

        [Fact]
        public void RegionPicksTheServerSettingsToConnectWith()
        {
            // The global server is stopped, so only the Europe-settings server can answer.
            server.Stop();
            GameServer.Server europe = GameServer.Server.Start("PhotonServerSettings-live-Europe");
            try
            {
                menu.regionSelectMenu.OnRegionSelect(ServerSettings.ServerAddressOption.Europe);
                LogInAsGuest();

                Assert.True(PhotonNetwork.connected);
                // The peer's address must be the one from the Europe settings, which shows the
                // region choice picked the settings file.
                Assert.Equal("127.0.0.1:5057", PhotonNetwork.networkingPeer.ServerAddress);
            }
            finally
            {
                europe.Stop();
                // Reassigning the field makes NetworkTest.Dispose stop the restarted server rather
                // than the Europe one.
                server = GameServer.Server.Start("PhotonServerSettings-Global");
            }
        }

        [Fact]
        public void RefusedLogInLeavesThePlayerAtTheLogInMenu()
        {
            // Only Authenticate is refused, with AppAuthBanned.
            recording.refuse = request => request.OperationCode == OperationCode.Authenticate ? (short)ErrorCode.AppAuthBanned : (short)0;

            Tap("LoginSection.OnLoginDeviceClick");

            Assert.False(PhotonNetwork.connected);
            Assert.Null(AccountState.CurrentHero);
            Assert.Null(CredentialsManager.Instance.ActiveCredentials);
            // After the refusal the peer is disconnected, no hero or credentials are set, and the
            // log-in section is still showing.
            Assert.True(menu.loginSection.activeSelf);
        }
    }
}
