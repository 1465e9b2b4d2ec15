/*
 * Turns a string into the line breaks that a Text component would wrap it at. A typewriter effect
 * can then reveal the text without words jumping between lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace LORVAFEN.UI {
    public class TypeWriter : MonoBehaviour {


        public static string GetTweenerText(Text textField, string originalText) {
            textField.text = originalText;
            // Forces layout so that cachedTextGenerator holds the line starts for the new text
            // rather than for the previous one.
            Canvas.ForceUpdateCanvases();

            string finalText = string.Empty;
            List<string> lines = new List<string>();
            for (int i = 0; i < textField.cachedTextGenerator.lines.Count; i++) {
                int startCharIdx = textField.cachedTextGenerator.lines[i].startCharIdx;
                // Each line runs to the next line's start, and the last line runs to the end of
                // the text. For example, "hello world" wrapped after "hello " gives the ranges
                // [0,6) and [6,11), which are trimmed and joined as "hello", a newline, "world".
                int endCharIdx = i == textField.cachedTextGenerator.lines.Count - 1 ? textField.text.Length : textField.cachedTextGenerator.lines[i + 1].startCharIdx;
                int charLen = endCharIdx - startCharIdx;
                lines.Add(textField.text.Substring(startCharIdx, charLen));
                finalText += textField.text.Substring(startCharIdx, charLen).TrimEnd();
                if (i < textField.cachedTextGenerator.lines.Count - 1) {
                    finalText += Environment.NewLine;
                }
            }
            // Leaves the field empty so the caller can type the returned text in from nothing.
            textField.text = string.Empty;
            return finalText;
        }
    }
}
