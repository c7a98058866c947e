// Stand-in for the ad plug-in's banner size; only the smart banner is used.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}
}
