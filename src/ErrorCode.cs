/// <summary>
/// Holds the integer result codes returned for operations, as public constants grouped by value
/// range. Zero is Ok, small negatives run from -1 to -3, the main block counts down from 0x7FFF,
/// and a separate block runs from -1000 to -1005. No code in the class reads or maps these values.
/// Values are neither contiguous nor in declaration order, so a new constant must be checked
/// against every existing value to avoid a duplicate.
/// </summary>
public class ErrorCode
{
    /// <summary>
    /// Every other constant here is nonzero, so a test against zero alone separates Ok from all
    /// listed codes.
    /// </summary>
    public const int Ok							= 0;
    public const int OperationNotAllowedInCurrentState	= -3;
    public const int InvalidOperationCode = -2;
    public const int InternalServerError = -1;
    /// <summary>
    /// 0x7FFF is 32767, the largest signed 16-bit value, and each later code steps down by one from
    /// it, e.g. 0x7FFE is 32766.
    /// </summary>
    public const int InvalidAuthentication = 0x7FFF;     // 32767
    public const int GameIdAlreadyExists = 0x7FFE;       // 32766
    public const int GameFull = 0x7FFD;                  // 32765
    public const int GameClosed = 0x7FFC;                // 32764
    /// <summary>
    /// Any use of AlreadyMatched raises an obsolete warning at build time, but its value 0x7FFB
    /// stays taken and must not be reused.
    /// </summary>
    [System.Obsolete("No longer used, cause random matchmaking is no longer a process.")]
    public const int AlreadyMatched = 0x7FFB;            // 32763
    public const int ServerFull = 0x7FFA;                // 32762
    public const int UserBlocked = 0x7FF9;               // 32761
    public const int NoRandomMatchFound = 0x7FF8;        // 32760
    /// <summary>
    /// The step from 0x7FF8 to 0x7FF6 skips 0x7FF7, which has no name in this class.
    /// </summary>
    public const int GameDoesNotExist = 0x7FF6;          // 32758
    public const int MaxCcuReached = 0x7FF5;             // 32757
    public const int InvalidRegion = 0x7FF4;             // 32756
    public const int CustomAuthenticationFailed = 0x7FF3;// 32755
    public const int UserAlreadyRegistered = 0x7FF2;     // 32754
    public const int UserNameNotUnique = 0x7FF1;         // 32753
    public const int BuyItemFailed = 0x7FF0;             // 32752
    public const int ItemExtendFailed = 0x7FEF;          // 32751
	public const int ItemUseFailed = 0x7FEE;             // 32750
    public const int FinishLevelFailed = 0x7FED;             // 32749
	public const int BuyResourcesFailed = 0x7FEC;             // 32748
	public const int UpgradeSkillFailed = 0x7FEB;         // 32747
	public const int ReviveFailed = 0x7FEA;             // 32746
	public const int UpdateInventoryFailed = 0x7FE9;         // 32745
	public const int CompleteQuestFailed = 0x7FE8;             // 32744
	public const int CancelQuestFailed = 0x7FE7;         // 32743
	public const int ChangeRelationFailed = 0x7FE6;             // 32742
	public const int HeroProfileFailed = 0x7FE5;             // 32741
	public const int BuyHeroForPartyFailed = 0x7FE4;         // 32740
	public const int FinishRaidFailed = 0x7FE3;              // 32739
	public const int MagicBoxFailed = 0x7FE2;                // 32738
    public const int GameEventRewardFailed = 0x7FE1;              // 32737
    public const int NoRecommendedCastleMatchFound = 0x7FE0;  //32736
    public const int ConnectFailed = 0x7FDF;                 // 32735
    public const int UserNameNotCorrect = 0x7FDE;              // 32734
    public const int AppAuthFailedAlreadyOnline = 0x7FDD;     // 32733
    public const int AppAuthFailedDataNotAvailable = 0x7FDC;  // 32732
    public const int AppAuthFailedDeviceIdIsEmpty = 0x7FDB;   // 32731
    public const int AppAuthFailedUseConnect = 0x7FDA;        // 32730
    public const int DisConnectFailed = 0x7FD9;                 // 32729
    public const int ConnectFailedInUse = 0x7FD8;                 // 32728
    public const int FinishTowerLevelFailed = 0x7FD7;                 // 32727
    public const int EnterTheTowerFailed = 0x7FD6;                 // 32726
    public const int OperationFailed = 0x7FD5;               // 32725
  public const int SocialShareFailed = 0x7FD4;               // 32724
  public const int UpdateSocialFriendsFailed = 0x7FD3;       // 32723
  
  public const int AppVersionFail = 0x7FD2;                  // 32722
  public const int AppVersionEmpty = 0x7FD1;                  // 32721

  /// <summary>
  /// Maintenance, 0x7FCB, is declared before 0x7FD0 and 0x7FCF, so declaration order does not
  /// follow numeric order; 0x7FCD and 0x7FCE have no name here.
  /// </summary>
  public const int Maintenance = 0x7FCB;                     // 32715
  public const int AppAuthBanned = 0x7FCA;                     // 32714
  public const int AppAuthSecretExpired = 0x7FD0;              // 32720
  public const int CastleIsOff = 0x7FCF;                       // 32719
  /// <summary>
  /// Message length exceeded. Currently 1024 Chars.
  /// </summary>
  public const int SendMessageBlocked = 0x7FCC;                // 32716
  
  /// <summary>
  /// The block from -1000 down to -1005 sits far from the -1 to -3 range, so the two negative
  /// groups cannot overlap as each grows.
  /// </summary>
  public const int SocialNetworkLoginCancel = -1000;           //user canceled login
  public const int SocialNetworkAuthFailed = -1001;            //auth data divergence.
  public const int WrongLoginCredentials = -1002;              //user data request in the DB resulted else than 1 user
  public const int GeneralConnectionFailure = -1003;           //couldn't launch UDP communication to the server
  public const int ConnectionLost = -1004;                     // connection with server was lost
  /// <summary>
  /// ServerMaintenance (-1005) and Maintenance (0x7FCB) are separate values, so a switch that
  /// matches one does not catch the other.
  /// </summary>
  public const int ServerMaintenance = -1005;                     // server maintenance
}
