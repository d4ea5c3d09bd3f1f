using UnityEngine;

/// <summary>
/// Shows the name and icon of an obtained artifact.
/// </summary>
public class CEftGetArtifact : MonoBehaviour {

	public UILabel artifactName;
	public UI2DSprite icon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetArtifactData(string _name, Sprite _icon) {
		SetArtifactName (_name);
		SetArtifactIcon (_icon);
	}

	private void SetArtifactName(string _name) {
		artifactName.text = _name;
	}

	private void SetArtifactIcon(Sprite _icon) {
		icon.sprite2D = _icon;
	}
}
