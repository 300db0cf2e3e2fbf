/*
 * Plays a sequence of timed pauses and text segments, revealing each segment one character at a
 * time over its given duration. elementList holds the sequence as TimeSpan or TypedOutText
 * entries, and displayedText runs parallel to it, holding the characters revealed so far for each
 * entry. Update steps through the sequence using the game's elapsed time. DrawText draws every
 * text entry's revealed characters at its position and justification, so earlier segments stay on
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace XNALibrary
{
    public class TypedOutTextEffect
    {
        public TypedOutTextEffect()
        {
            
        }

        public List<object> ElementList
        {
            get { return elementList; }
        }

        public void AddTimeSpan(TimeSpan delay)
        {
            elementList.Add(delay);
            displayedText.Add("");
        }

        public void AddText(string text, TimeSpan typeOutTime, Vector2 position, Justification just)
        {
            elementList.Add(new TypedOutText(text, typeOutTime, position, just));
            displayedText.Add("");
        }

        public string FormatString(string phrase)
        {
            // Drops spaces, periods and commas; for example "Hi, there." becomes "Hithere".
            phrase = phrase.Replace(" ","");
            phrase = phrase.Replace(".", "");
            phrase = phrase.Replace(",", "");
            return phrase;
        }

        public Vector2 AdjustForCenter(string phrase, SpriteFont font)
        {
            // Half the measured width and height, the offset that centers the phrase on a point.
            return font.MeasureString(phrase) / 2;
        }

        //Updates lists based on frame rates
        public void Update(GameTime gameTime)
        {
            if (posInList >= elementList.Count)
                return;

            // A TimeSpan entry is a pause that ends once accumulated time exceeds its absolute
            // duration; the last entry stays current rather than moving past the end of the list.
            if (elementList[posInList].GetType() == posInTime.GetType())
            {
                TimeSpan pause = (TimeSpan) elementList.ElementAt(posInList);
                posInTime += gameTime.ElapsedGameTime;
                if (posInTime > pause.Duration())
                {
                    posInTime = TimeSpan.Zero;
                    if(posInList < elementList.Count-1)
                        posInList += 1;
                }
            }

            // Checked after the pause branch, so a text segment reached in this frame already
            // receives this frame's elapsed time.
            if (elementList[posInList].GetType() == new TypedOutText().GetType())
            {
                TypedOutText segment = (TypedOutText)elementList.ElementAt(posInList);
                posInTime += gameTime.ElapsedGameTime;
                int lengthOfString = segment.text.Length;
                int displayedTextLength = displayedText[posInList].Length;
                // Example: "Hello" over 1000 ms gives 200 ms per character. With two characters
                // shown, the third appears once elapsed time passes 600 ms, and at most one
                // character is added per call.
                float amountOfTimePerChar = (float) (segment.time.TotalMilliseconds / lengthOfString);
                if (posInTime.TotalMilliseconds - (displayedTextLength * amountOfTimePerChar) > amountOfTimePerChar)
                {
                    if (displayedTextLength < segment.text.Length)
                    {
                        displayedText[posInList] += segment.text.ToCharArray().ElementAt(displayedTextLength);
                    }
                    else
                    {
                        // Once the whole text is shown, one more interval passes before moving on
                        // and resetting the timer.
                        if(posInList < elementList.Count-1)
                            posInList += 1;
                        displayedTextLength = 0;
                        posInTime = TimeSpan.Zero;
                    }
                }
            }

        }

        public void DrawText(SpriteFont font, SpriteBatch spriteBatch, Color color)
        {
            //draws the list of strings to the screen with the typed
            // out effect
            for (int i = 0; i < elementList.Count; i++)
            {
                if (elementList[i].GetType() == new TypedOutText().GetType())
                {
                    float justAdjust = 0;
                    Vector2 pos = Vector2.Zero;
                    TypedOutText segment = (TypedOutText)elementList.ElementAt(i);
                    // Center subtracts half the revealed width, so the text stays centered as it
                    // grows. Right subtracts the full width so the text ends at position, and left
                    // draws at position.
                    if (segment.justification == Justification.center)
                    {
                        justAdjust = font.MeasureString(displayedText[i]).X / 2;
                        pos = new Vector2(
                            segment.position.X - justAdjust,
                            segment.position.Y);
                    }
                    if (segment.justification == Justification.left)
                    {
                        justAdjust = font.MeasureString(displayedText[i]).X;
                        pos = new Vector2(
                            segment.position.X, segment.position.Y);
                    }
                    if (segment.justification == Justification.right)
                    {
                        justAdjust = font.MeasureString(displayedText[i]).X;
                        pos = new Vector2(
                            segment.position.X - justAdjust,
                            segment.position.Y);
                    }
                    spriteBatch.DrawString(font,
                        displayedText[i],
                        pos,
                        color);
                }
            }
        }

        public enum Justification
        {
            right,
            left,
            center
        }

        //creates a class for each segment of text that is to appear
        private class TypedOutText
        {
            public string text;
            public TimeSpan time;
            public Vector2 position;
            public Justification justification;
            
            /// <summary>
            /// Used to obtain the type for the type checks in Update and DrawText.
            /// </summary>
            public TypedOutText() { }

            public TypedOutText(string text, TimeSpan time,Vector2 pos, Justification just)
            {
                this.text = text;
                this.time = time;
                this.position = pos;
                this.justification = just;
            }

        }

        /// <summary>
        /// Every add appends to both lists, keeping displayedText's indexes aligned with
        /// elementList.
        /// </summary>
        private List<object> elementList = new List<object>();
        private List<string> displayedText = new List<string>();
        private int posInList = 0;
        private TimeSpan posInTime = TimeSpan.Zero;

    }

}
