// Stand-in for the cross-promotion SDK: no server. It serves one banner, a blank placeholder image
// with the click address of its setting, on the frame after it is asked for.
using UnityEngine;
using MG.Enums;
using MG.Events;
using MG.Utils;

namespace MG {
	public class MoreGamers {
		public static readonly MoreGamers Instance = new MoreGamers();
		// The banner's click address.
		public static string clickURL;
		public static event BannerReceivedHandler OnBannerReceived;
		static readonly Texture2D image = new Texture2D();

		public void banner (BannerSize size) {
			Engine.Later(() => OnBannerReceived?.Invoke(this, new EventBannerArgs(clickURL, image)));
		}
	}
}

namespace MG.Events {
	public class EventBannerArgs : System.EventArgs {
		public readonly string ClickURL;
		public readonly Texture2D Image;

		public EventBannerArgs (string clickURL, Texture2D image) {
			ClickURL = clickURL;
			Image = image;
		}
	}
}

namespace MG.Utils {
	public delegate void BannerReceivedHandler (object sender, MG.Events.EventBannerArgs arguments);
}

namespace MG.Enums {
	public enum BannerSize { SMART_BANNER }
}
