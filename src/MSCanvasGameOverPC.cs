/*
 * Fills the game-over screen once, when the object starts, with values read from singletons: the
 * death count, the current level name, the killed-by sprite and the total time played.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSCanvasGameOverPC : MonoBehaviour
{
    public Text textPlayerDeaths;
    public Text textCurrentLevelName;
    public Text textPlayedTime;
    public Image imageKilledBy;
	void Start ()
    {
        textPlayerDeaths.text = PlayerStatistics.Instance.GetNumberDeaths().ToString();
        textCurrentLevelName.text = LevelManager.Instance.currentLevelName;
        if (imageKilledBy != null)
        {
            imageKilledBy.sprite = KilledByManager.Instance.GetKilledBySprite();
        }
        // Total time is read three times, and each read goes to a separate hours, minutes or
        // seconds formatter, joined with " : ".
        textPlayedTime.text = Timer.Instance.GetStringHoursStored(PlayerStatistics.Instance.GetTotalTimePlayed()) + " : " + Timer.Instance.GetStringMinutesStored(PlayerStatistics.Instance.GetTotalTimePlayed()) + " : " + Timer.Instance.GetStringSecondsStored(PlayerStatistics.Instance.GetTotalTimePlayed()) + " hour(s)";
    }
}
