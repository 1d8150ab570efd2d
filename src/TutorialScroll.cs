/*
 * Shows one tutorial step at a time as a title, text and an optional image, and records which
 * scroll tutorials are passed as bits in the account's progress. UpdateInfo must run before
 * CloseScroll, which advances the tips list and then calls the step's continue callback.
 */
using UnityEngine;
using System;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class TutorialScroll : MonoBehaviour
{
    public class TutorialStep
    {
        public TutorialStep(string title, string text, string imageName)
        {
            this.title = title;
            this.text = text;
            this.isFinished = false;

            // A null name leaves the step without an image, and UpdateInfo then hides the image
            // widget.
            this.image = imageName == null ? null : (Texture2D)Resources.Load(imageName, typeof(Texture2D));
        }

        public string title;
        public string text;
        public Texture2D image;

        public bool isFinished;

        public OnContinueButtonClicked onContinueButtonClicked;
    }

    public UILabel title;
    public UILabel description;
    public UITexture tutorialImage;
    public TipsList tipsDelegate;

    TutorialStep currentStep;

    public static void MarkTutorialPassed(ScrollTutorials tutorial)
    {
        // Each ScrollTutorials value is used as its own bit position in the stored flags.
        AccountState.Progress.ScrollTutorials = AccountState.Progress.ScrollTutorials.SetBit((int)tutorial);
    }

    public static bool IsTutorialPassed(ScrollTutorials tutorial)
    {
        return AccountState.Progress.ScrollTutorials.BitIsSet((int)tutorial);
    }

    public void UpdateInfo(TutorialStep step)
    {
        title.text = step.title;
        description.text = step.text;

        this.currentStep = step;

        if (step.image != null)
        {
            tutorialImage.mainTexture = step.image;
            tutorialImage.MakePixelPerfect();
            tutorialImage.gameObject.SetActive(true);
        }
        else
        {
            tutorialImage.gameObject.SetActive(false);
        }
    }

    public void CloseScroll()
    {
        tipsDelegate.MoveNext();

        // The callback is optional; steps without one only advance the tips.
        if (currentStep.onContinueButtonClicked != null)
        {
            currentStep.onContinueButtonClicked();
        }
    }
}
