// Stand-in for Google Mobile Ads: a banner that only remembers whether it is shown. No network.
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		bool destroyed;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
		}

		public bool IsShown { get; private set; }

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			IsShown = !destroyed;
		}

		public void Hide()
		{
			IsShown = false;
		}

		public void Destroy()
		{
			destroyed = true;
			IsShown = false;
		}
	}
}
