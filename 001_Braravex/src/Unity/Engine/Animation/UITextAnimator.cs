/*
 * Reveals text in a UI Text one character at a time, like a typewriter. Characters wait in a queue
 * capped at maxCharCount. Update, called each frame by the owner, moves at most one character per
 * call from the queue to the displayed string and waits longer after punctuation. It calls the
 * optional callbacks when the string grows and when the queue runs empty.
 */
using System;
using System.Collections.Generic;
using LorriDex.Engine;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.Animation
{
	public class UITextAnimator
	{
		private readonly Text textContainer;

		private readonly float updateInterval;
		private readonly float updateIntervalAfterPunctuation;

		private readonly int maxCharCount;
		private System.Action<string> onDisplayStringUpdated;
		private System.Action onAnimationStopped;

		private string displayString;
		private float timer;

		private Queue<char> charBuffer;
		private char lastPrintedChar;

		public UITextAnimator (Text textContainer, float updateInterval, float updateIntervalAfterPunctuation, int maxCharCount, System.Action<string> onDisplayStringUpdated, System.Action onAnimationStopped)
		{
			this.textContainer = textContainer;
			// Starts blank; text appears only through the queue.
			this.textContainer.text = string.Empty;

			this.onDisplayStringUpdated = onDisplayStringUpdated;

			this.onAnimationStopped = onAnimationStopped;

			this.updateInterval = updateInterval;
			this.updateIntervalAfterPunctuation = updateIntervalAfterPunctuation;
			this.maxCharCount = maxCharCount;
			this.displayString = string.Empty;
			this.charBuffer = new Queue<char>(maxCharCount);

			
		}

		private bool BufferIsEmpty{
			get{return charBuffer.Count==0;}
		}

		private char NextChar{
			get{ return charBuffer.Peek(); }
		}

		public void AddText (string text, bool clearCurrentBuffer = false)
		{
			// Drops only characters not yet shown; text already displayed stays, and new
			// characters are appended to it.
			if (clearCurrentBuffer) {
				this.charBuffer.Clear();
			}

			Enqueue (text.ToCharArray ());

		}

		public void SetText (string text){
			// 'A' is not punctuation, so the first character of the new text waits only the normal
			// interval.
			lastPrintedChar = 'A';
			displayString = string.Empty;
			charBuffer.Clear ();
			Enqueue (text.ToCharArray ());
		}

		public void Update ()
		{
			// The timer does not advance while nothing is queued.
			if (BufferIsEmpty)
				return;


			timer += CustomTime.DeltaTime;

			// Leftover time carries over by subtraction. After punctuation the next character waits
			// for the larger interval, which is then subtracted, so the pause comes right after the
			// punctuation. At most one character is added per frame.
			if (timer > (Char.IsPunctuation (this.lastPrintedChar) ? this.updateIntervalAfterPunctuation : this.updateInterval)) {
				if (Char.IsPunctuation (this.lastPrintedChar)) {
					timer -= this.updateIntervalAfterPunctuation;
				} else {
					timer -= this.updateInterval;
				}
				Next ();

				if (BufferIsEmpty && onAnimationStopped != null)
					onAnimationStopped ();
					
			}
		}

		public override string ToString ()
		{
			return string.Format ("[UITextAnimator: text={0}, updateInterval={1}, maxCharCount={2}, onDisplayStringUpdated={3}, displayString={4}]", textContainer, updateInterval, maxCharCount, onDisplayStringUpdated, displayString);
		}

		private void Enqueue (char[] chars)
		{
			for (var i = 0; i < chars.Length; i++) {
				// The cap counts queued characters, not displayed ones, and input past it is
				// dropped. Example: cap 5 with 3 queued, adding "hello" queues only "he".
				if (charBuffer.Count < maxCharCount)
					charBuffer.Enqueue (chars [i]);
				else
					break;
			}
		}

		private void Next ()
		{
			char printedChar = charBuffer.Dequeue ();
			lastPrintedChar = printedChar;

			displayString += printedChar;
			textContainer.text = displayString;

			if (onDisplayStringUpdated != null) {
				onDisplayStringUpdated (displayString);
			}
		}


	}
}
