/*
 * Moves a menu's selected index up or down from the arrow keys, the D-pad or a timed thumbstick
 * push, and wraps it past either end of the entry list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public class MenuScreen : Screen
    {
        public List<MenuEntry> menuEntries;
        public int selectedEntry;
        /// <summary>
        /// Separate from selectedEntry; nothing reads or writes it.
        /// </summary>
        public int selection;
        public MenuScreen(ScreenManager screenMan) : base(screenMan)
        {
        }

        public virtual void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.KeyPressed(Keys.Up)
                || GameManager.input.ButtonPressed(player, Buttons.DPadUp)
                || GameManager.input.ThumbStickTimedUp(player, false))
                selectedEntry--;
            if (GameManager.input.KeyPressed(Keys.Down)
                || GameManager.input.ButtonPressed(player, Buttons.DPadDown)
                || GameManager.input.ThumbStickTimedDown(player, false))
                selectedEntry++;
            // Wrapping runs after both moves, so with four entries Up at index 0 gives -1, which
            // becomes 3, and Down at index 3 gives 4, which becomes 0.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }
    }
}
