/*
 * Shows a level's name on its label; LevelImage is not set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUIItem : MonoBehaviour {

    public Image LevelImage;
    public Text LevelNameText;

	public void SetData(string levelName) {
        LevelNameText.text = levelName;
    }

	void Start () {
		
	}

	void Update () {
		
	}
}
