/*
 * Int push notification kinds in bands: days 0 to 3, weeks 20 to 26, regular 40 to 42, others 60
 * to 65.
 */
namespace Epic.DataCommon.Types
{
	public enum PushNotificationType
	{
		Day1,
		Day2,
		Day3,
		Day4,
		Week1 = 20,
		Week2,
		Week3,
		Week4,
		Week5,
		Week6,
		Week7,
		Regular1 = 40,
		Regular2,
		Regular3,
		GameEventStart = 60,
		GameEventEnd,
		Daily,
		Custom,
		StartGift,
		FreeGift,
	}
}
