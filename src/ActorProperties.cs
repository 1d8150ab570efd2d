/// <summary>
/// Key of a player property. Being a byte, it must fit in 0..255; PlayerName takes the top value.
/// </summary>
public class ActorProperties
{
    /// <summary>(255) Name of a player/actor.</summary>
    public const byte PlayerName = 255;
}

/// <summary>
/// Operation codes sent as the request byte. Each must be unique and within 0..255. Codes 225 to
/// 230 and 248 to 254 are in the range the Photon LoadBalancing operations use, and the game's own
/// codes count down from 222. The values 211 to 215, 189, 183 and 181 are unused. Pick a new code
/// below the lowest one in use, or from an unused value, after checking it against the whole list.
/// </summary>
public class OperationCode
{
    /// <summary>App Initialization after reboot over. From 4</summary>
    public const byte Authenticate = 230; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.JoinLobby"/>. Try Get Game list from App</summary>

    public const byte JoinLobby = 229; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.LeaveLobby"/>. Unsubscribe Try Get Game list from App</summary>
    public const byte LeaveLobby = 228; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.CreateGame"/>. From 2</summary>
    public const byte CreateGame = 227; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.JoinGame"/>. Join to game with slotID. From 2</summary>
    public const byte JoinGame = 226; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.JoinRandomGame"/>.</summary>
    public const byte JoinRandomGame = 225; 

    /// <summary>See <see cref="Photon.LoadBalancing.Operations.Leave"/>.</summary>
    public const byte Leave = 254;
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.RaiseEvent"/>.</summary>
    public const byte RaiseEvent = 253; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.SetProperties"/>.</summary>
    public const byte SetProperties = 252; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.GetProperties"/>.</summary>
    public const byte GetProperties = 251; 
    /// <summary>See <see cref="Photon.LoadBalancing.Operations.ChangeGroups"/>.</summary>
    public const byte ChangeGroups = 248;

    /// <summary>Intention for Matchmaking. Needs to be implemented as Peer and Room method!</summary>
    public const byte FindFriends = 222;
    /// <summary>App: Get data(Characteristic, Equipment, PartyContent) of specified userId. From 4</summary>
    public const byte UserInfo = 221; 
    /// <summary>App: Change User Hero to another in heroes list. From 2</summary>
    public const byte ChangeHero = 220;
    /// <summary>App: Change User Name. From 3</summary>
    public const byte ChangeName = 219; 
    /// <summary>App: Buy item. From 7</summary>
    public const byte BuyItem = 218; 
    /// <summary>App: Sell item. From 7</summary>
    public const byte SellItem = 217;   
    /// <summary>App: Extend item time. From 7</summary>
    public const byte ExtendItem = 216; 
    /// <summary>App: UpdateInventory = array of itemId and inventory count. From 7</summary>
    public const byte UpdateInventory = 210;    
    /// <summary>App: UseItem from inventory. From 7</summary>
    public const byte UseItem = 209;                            
    /// <summary>App: Finish level and get reward. From 4-5</summary>
    public const byte FinishLevel = 208; 
    /// <summary>App: Update base items. From 5</summary>
    public const byte UpdateBaseItems = 207;
    /// <summary>App: QuestList Only for auth. From 5</summary>
    public const byte QuestList = 206; 
    /// <summary>App: CompleteQuest. From 8</summary>
    public const byte CompleteQuest = 205; 
    /// <summary>App: CancelQuest. From 8</summary>
    public const byte CancelQuest = 204; 
    /// <summary>App: BuyResources. From 9</summary>
    public const byte BuyResources = 203; 
    /// <summary>App: UpgradeSkill. From 10</summary>
    public const byte UpgradeSkill = 202;
    /// <summary>App: Revive. From 14</summary>
    public const byte Revive = 201;
    /// <summary>App: SendMessage. From 12</summary>
    public const byte SendMessage = 200;                          
    /// <summary>App: RelationList. From 11</summary>
    public const byte RelationList = 199;
    /// <summary>App: ChangeRelation. From 11</summary>
    public const byte ChangeRelation = 198;
    /// <summary>App: Rating List. From 11</summary>
    public const byte RatingList = 197;
    /// <summary>App: Quest Accept. From 15</summary>
    public const byte AcceptQuest = 196;
    /// <summary>App: Talk Npc. From 8.3</summary>
    public const byte TalkNpc = 195;
    /// <summary>App: Hero Profile. From 15 UI</summary>
    public const byte HeroProfile = 194;
			
    /// <summary>App: Cheat Letters In Chat. From 21</summary>
    public const byte Cheat = 193;
    /// <summary>App: Get Castle Level Bonus Info</summary>
    public const byte CastleLevelInfo = 192;  
    /// <summary>App: OnlineFriends. From 22.1</summary>
    public const byte OnlineFriends = 191; 
    /// <summary>App: HeroesForParty. From 22.2</summary>
    public const byte HeroesForParty = 190;
	
    /// <summary>App: FinishRaid. From 27</summary>
    public const byte FinishRaid = 188;

    /// <summary>App: BuyHeroForParty.</summary>
    public const byte BuyHeroForParty = 187;

    /// <summary>App: magicBox.From 26</summary>
    public const byte MagicBox = 186;
	
		/// <summary>App: List of active events</summary>
		public const byte GameEventList = 185;
	  
         /// <summary>App: Detailed info of events</summary>
		public const byte GameEventInfoList = 184;
	
        /// <summary>App: Done event && take rewords.</summary>
		public const byte GameEventReward = 182;

    /// <summary>App: Old connect.</summary>
    public const byte ConnectAuth = 180;

    /// <summary>App: ChangeLanguage.</summary>
    public const byte ChangeLanguage = 179;

  /// <summary>App: DisConnectAuth. From 1</summary>
  public const byte DisConnectAuth = 178;

    /// <summary>App: FinishTowerLevel. From 24</summary>
    public const byte FinishTowerLevel = 177;

    /// <summary>App: EnterTheTower. From 24</summary>
    public const byte EnterTheTower = 176;

	/// <summary>App: UpdateClientData. From 28.4</summary>
	public const byte UpdateClientData = 175;

	/// <summary>App: GetClientData. From 28.4/30</summary>
    public const byte GetClientData = 174;
    
	/// <summary>App: ChangeLocalQuest. From 29</summary>
    public const byte ChangeLocalQuest = 173;

	/// <summary>App: GetShareVictoryBonus. From 27 -- last share is 30</summary>
    public const byte GetShareVictoryBonus = 172;
	
	/// <summary>App: UpdateFBFriends. From 27 -- last share is 30</summary>
    public const byte UpdateFBFriends = 171;

  /// <summary>App: Achievements. From 31 release </summary>
  public const byte Achievements = 170;

	/// <summary>App: UploadClientLog from 32</summary>
	public const byte UploadClientLog = 169;

  /// <summary>App: SyncStorage from 33</summary>
  public const byte SyncStorage = 168;

  /// <summary>App: UnlockTheDungeon from 34</summary>
  public const byte UnlockTheDungeon = 167;

  /// <summary>App: FinishDungeonLevel from 35</summary>
  public const byte FinishDungeonLevel = 166;

  /// <summary>App: UnlockHero from 36</summary>
  public const byte UnlockHero = 165;
}

/// <summary>
/// Values sent to the server when signing in. No field has an initializer, so AuthParameters and
/// Secret stay null until they are set. AuthType starts at the default of its enum type.
/// </summary>
public class AuthenticationValues
{
  /// <summary>
  /// Set this before signing in, because the default value of the type is used otherwise.
  /// </summary>
  public CustomAuthenticationType AuthType;
  /// <summary>
  /// This field holds one string, so several parameters must be combined into it before it is sent.
  /// </summary>
  public string AuthParameters;
  /// <summary>
  /// This is a plain public field. Any code holding this object can read it or overwrite it.
  /// </summary>
  public string Secret;
}
