// Stand-in for the ad plug-in's ad request: the targeting is dropped, as no ad server is asked.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddKeyword(string keyword)
			{
				return this;
			}

			public Builder SetBirthday(DateTime birthday)
			{
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
