using UnityEngine;

/// <summary>
/// Loads and saves the selected track's top score and the top combo through PlayerPrefs.
/// </summary>
public class DataManager
{
	public static DataManager Instance = new DataManager();

	public void GetData()
	{
		GameManager.instance.SetTopScore(SoundManager.instance.currentBgm);
		GameManager.instance.topComboNum = PlayerPrefs.GetInt("TopCombo");
	}

	public void SetData()
	{
		PlayerPrefs.SetInt("TopScore" + SoundManager.instance.currentBgm, GameManager.instance.topScore);
		PlayerPrefs.SetInt("TopCombo", GameManager.instance.topComboNum);
		PlayerPrefs.Save();
	}
}
