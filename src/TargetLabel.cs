/*
 * Shows one mission objective's text, marked "(+) " when saved preferences record it as done, and
 * updates the shared status text, info text and next-level button. A static counter, shared by
 * every instance, tallies unfinished objectives as each label is enabled, and any instance's
 * disable resets it.
 */
using UnityEngine;

public class TargetLabel : MonoBehaviour
{
    UILabel label;
    public string discription;
    public int taskID;
    public Transform failedIcon;
    public bool postScreen;
    static int failCounter = 0;
    public UILabel statusLabel;
    public UILabel infoLabel;
    public Transform nextLevelButton;

    void Awake()
    {
        label = GetComponent<UILabel>();
        label.text = discription;
    }

    void OnEnable()
    {
        if(!Missions.main || !label) return;
        nextLevelButton.gameObject.SetActive(false);
        // A missing key reads as 0, so an objective never saved counts as not completed.
        bool completed = PlayerPrefs.GetInt("Mission " + Missions.main.GetMission().ToString() + " " + taskID.ToString()) == 1;
        label.text = (completed ? "(+) " : string.Empty) + discription;
        if(!completed)
            failCounter++;

        // Each enabled instance overwrites the shared labels, so the last one enabled decides the
        // final text, e.g. a third unfinished objective reaches 3.
        if(failCounter == 3)
        {
            statusLabel.text = "Objectives";
            if(postScreen)
                infoLabel.text = "You failed every objective!";
            else
                infoLabel.text = "Play to set a score!";
        }
        else if(failCounter > 0)
        {
            statusLabel.text = "Objectives";
            infoLabel.text = "Try for 3 stars!";
            if(Missions.main.GetMission() != 20)
                nextLevelButton.gameObject.SetActive(true);
        }
        else
        {
            statusLabel.text = "Objectives";
            infoLabel.text = "Congratulations! Every objective completed!";
            if(Missions.main.GetMission() != 20)
                nextLevelButton.gameObject.SetActive(true);
        }
    }

    void OnDisable()
    {
        // Clearing here lets the next screen count from zero.
        failCounter = 0;
    }
}
