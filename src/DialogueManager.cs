/*
 * Shows one message at a time on a dialogue canvas: a coroutine reveals it character by character,
 * holds it for a delay, then waits for a click to hide it. ShowDialogue starts the flow and
 * ClickNextDialogue drives it through shared flags: _skipDialogue cuts the reveal and delay short,
 * _readyToProceed marks that the next click closes the canvas, and _isActive blocks new messages
 * meanwhile.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public class DialogueManager : Singleton<DialogueManager>
{
    [Header("Settings")]
    [SerializeField] private float dialogueSpeed = 50f;

    [Header("References")]
    [SerializeField] GameObject dialogueCanvas;
    [SerializeField] GameObject dialogueHolder;
    [SerializeField] TextMeshProUGUI dialogueText;
    [SerializeField] Image indicatorImage;

    private bool _isActive = false;
    private bool _readyToProceed = false;
    private bool _skipDialogue = false;

    private void OnValidate()
    {
        if (dialogueText == null)
        {
            dialogueText = GetComponentInChildren<TMPro.TextMeshProUGUI>();
        }

        if (dialogueCanvas == null)
        {
            dialogueCanvas = transform.Find("DialogueCanvas")?.gameObject;
        }

        if (dialogueCanvas != null && dialogueHolder == null)
        {
            dialogueHolder = dialogueCanvas.transform.Find("Container")?.gameObject;
        }

        if (dialogueHolder != null && indicatorImage == null)
        {
            indicatorImage = dialogueHolder.transform.Find("SkipIndicator")?.gameObject.GetComponent<Image>();
        }
    }

    public void ShowDialogue(string message, float duration = 3f)
    {
        if (dialogueCanvas == null || dialogueText == null)
        {
            Debug.LogWarning("DialogueManager references are not set properly.");
            return;
        }

        // A second message while one is shown is dropped, not queued.
        if (_isActive) return;

        dialogueText.text = "";
        ToggleDialogueVisibility(true);
        StartCoroutine(WaitForDialogueToFinish(message, duration));
    }

    public void ClickNextDialogue()
    {
        if (!_isActive) return;

        // A click before the closing stage is consumed by the coroutine: it completes the text if
        // still revealing and ends the delay wait.
        if (!_readyToProceed)
        {
            _skipDialogue = true;
            return;
        }

        _readyToProceed = false;
        _skipDialogue = false;
        ToggleDialogueVisibility(false);
    }

    private void ToggleDialogueVisibility(bool isVisible)
    {
        dialogueCanvas.SetActive(isVisible);
        _isActive = isVisible;
    }

    private IEnumerator WaitForDialogueToFinish(string message, float delay)
    {
        // Reveal message
        int charIndex = 0;
        string displayedText = "";

        while (charIndex < message.Length && !_skipDialogue)
        {
            displayedText += message[charIndex];
            dialogueText.text = displayedText;
            charIndex++;
            yield return new WaitForSeconds(1f / dialogueSpeed);
        }
        _readyToProceed = false;

        // Wait for delay or button press
        if (_skipDialogue)
        {
            dialogueText.text = message;
        }

        float timer = 0f;
        while (timer < delay && !_skipDialogue)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // Clears the skip flag so the next click closes the dialogue instead of skipping; the
        // flash loop runs until ClickNextDialogue clears _readyToProceed.
        _skipDialogue = false;
        _readyToProceed = true;
        StartCoroutine(StartIndicatorFlash());
    }

    private IEnumerator StartIndicatorFlash()
    {
        // Shows the indicator for 0.5 s and hides it for 1 s, so one cycle is 1.5 s; the flag is
        // only rechecked at the end of each cycle.
        while (_readyToProceed)
        {
            indicatorImage.enabled = true;
            yield return new WaitForSeconds(0.5f);
            indicatorImage.enabled = false;
            yield return new WaitForSeconds(1f);
        }
        indicatorImage.enabled = false;
    }
}
