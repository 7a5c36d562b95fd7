// Stand-in for the NGUI widgets that the scripts use: the UI root, labels, sprites and textures.
// They draw nothing; the start program prints the text of the labels that show.
using UnityEngine;

public class UIRoot : MonoBehaviour {
	public int manualWidth = 1280;
	public int activeHeight = 720;
}

public class UILabel : MonoBehaviour {
	public string text;
	public Color color;
	public int fontSize;

	// The nearest UI root above the label.
	public UIRoot root {
		get {
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<UIRoot>())
					return t.GetComponent<UIRoot>();
			return null;
		}
	}
}

public class UISprite : MonoBehaviour {
	public Color color;
}

public class UITexture : MonoBehaviour {
	public Texture2D mainTexture;
}
