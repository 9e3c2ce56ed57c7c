/*
 * Turns a slider value into a puzzle grid size and decides whether the continue button should
 * show. SliderChange buckets the slider value into SpriteGenerator.dificult, the grid side from 3
 * to 15, and displays its square as the piece count. CheckIfContinueIsAvailable compares that size
 * with the size saved for the selected image and checks the rotation flag against the checkmark.
 * OnEnable resets everything to 9 pieces before loading the saved size.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderScript : MonoBehaviour
{
    private Slider slider;
    public Text difDisplay;
    int lastDiff;

    private void OnEnable()
    {
        slider = GetComponent<Slider>();
        // Setting the value can fire SliderChange before lastDiff is loaded, so
        // CheckIfContinueIsAvailable runs again once it is.
        slider.value = 9;
        difDisplay.text = "9";

        // Set directly so the size matches the reset slider even if no change event fires.
        SpriteGenerator.dificult = 3;
        // GetInt returns 0 when no size is saved for this image, and 0 never equals a side of 3 to
        // 15, so continue stays hidden.
        lastDiff = PlayerPrefs.GetInt(SpriteGenerator.selectedImage + "LastDiff");
        CheckIfContinueIsAvailable();
    }

    public void SliderChange()
    {
        // Each band maps to one side length, and the text shows side squared. For example, a value
        // of 25 falls in the range 22 to 32, which sets dificult 5 and shows "25" pieces.
        if (slider.value < 13)
        {
            difDisplay.text = "9";
            SpriteGenerator.dificult = 3;
        }
        else if (slider.value >= 13 && slider.value < 22)
        {
            difDisplay.text = "16";
            SpriteGenerator.dificult = 4;
        }
        else if (slider.value >= 22 && slider.value < 32)
        {
            difDisplay.text = "25";
            SpriteGenerator.dificult = 5;
        }
        else if (slider.value >= 32 && slider.value < 42)
        {
            difDisplay.text = "36";
            SpriteGenerator.dificult = 6;
        }
        else if (slider.value >= 42 && slider.value < 55)
        {
            difDisplay.text = "49";
            SpriteGenerator.dificult = 7;
        }
        else if (slider.value >= 55 && slider.value < 70)
        {
            difDisplay.text = "64";
            SpriteGenerator.dificult = 8;
        }
        else if (slider.value >= 70 && slider.value < 90)
        {
            difDisplay.text = "81";
            SpriteGenerator.dificult = 9;
        }
        else if (slider.value >= 90 && slider.value < 110)
        {
            difDisplay.text = "100";
            SpriteGenerator.dificult = 10;
        }
        else if (slider.value >= 110 && slider.value < 130)
        {
            difDisplay.text = "121";
            SpriteGenerator.dificult = 11;
        }
        else if (slider.value >= 130 && slider.value < 150)
        {
            difDisplay.text = "144";
            SpriteGenerator.dificult = 12;
        }
        else if (slider.value >= 150 && slider.value < 180)
        {
            difDisplay.text = "169";
            SpriteGenerator.dificult = 13;
        }
        else if (slider.value >= 180 && slider.value < 210)
        {
            difDisplay.text = "196";
            SpriteGenerator.dificult = 14;
        }
        else if (slider.value >= 210)
        {
            difDisplay.text = "225";
            SpriteGenerator.dificult = 15;
        }

        CheckIfContinueIsAvailable();
    }

    public void CheckIfContinueIsAvailable()
    {
        // The button shows only when the chosen size equals lastDiff and useRotForSliderCheck
        // agrees with whether rotationCheckmark is active. A size mismatch, or a flag and
        // checkmark that disagree, hides it.
        if (SpriteGenerator.dificult != lastDiff)
        {

            SpriteGenerator.Instance.continuePuzzleButton.SetActive(false);
        }
        else if (SpriteGenerator.useRotForSliderCheck && SpriteGenerator.Instance.rotationCheckmark.activeSelf)
        {
     
            SpriteGenerator.Instance.continuePuzzleButton.SetActive(true);
        }
        else if (!SpriteGenerator.useRotForSliderCheck && !SpriteGenerator.Instance.rotationCheckmark.activeSelf)
        {

            SpriteGenerator.Instance.continuePuzzleButton.SetActive(true);
        }
        else
        {
            SpriteGenerator.Instance.continuePuzzleButton.SetActive(false);
        }
    }
}
