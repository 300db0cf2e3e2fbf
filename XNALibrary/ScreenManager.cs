using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

using System;

namespace XNALibrary
{
    /// <summary>
    /// Owns every screen by name and drives their load, update, draw and transitions. Screens must
    /// be added before Initialize or LoadContent for those calls to reach them.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        /// <summary>
        /// This is the dictioniary that holds all the screens and their
        /// names. The key is the name of the screen and the value is the
        /// actual screen itself.
        /// </summary>
        Dictionary<string, Screen> screens = new Dictionary<string,Screen>();
        /// <summary>
        /// Public reference to the list of all screens.
        /// </summary>
        public Dictionary<string, Screen> ScreenList
        {
            // Returns the live dictionary, so callers who add or remove through it bypass
            // screensCopy and the two collections fall out of step.
            get { return screens; }
        }

        /// <summary>
        /// This is a copy of the above dictionary. This is needed so that I
        /// can iterate through the entire list of screens and throw out the
        /// overlayed screead. The overlayed screen gets removed and inserted at
        /// the end of the list to be used.
        /// </summary>
        List<KeyValuePair<string, Screen>> screensCopy = new List<KeyValuePair<string,Screen>>();

        /// <summary>
        /// Stored dimensions and area of the window
        /// </summary>
        public Rectangle safeArea;
        /// <summary>
        /// These window fields are filled by LoadContent; Initialize refreshes only width, height
        /// and centre.
        /// </summary>
        public Viewport viewPort;
        public SafeAreaWindow window;
        public int screenWidth;
        public int screenHeight;
        public Vector2 screenCenter;
        private ContentManager content;
        private Text debugText;
        /// <summary>
        /// Set during Update to the last Active screen in screensCopy order; it is never cleared,
        /// so it keeps the old screen after that screen stops being Active.
        /// </summary>
        public Screen activeScreen = null;
        MouseState mouse = new MouseState();
        /// <summary>
        /// Static, so a second ScreenManager replaces the game reference used by every instance.
        /// </summary>
        static private Game game;

        public ScreenManager(Game gameParam) : base(gameParam)
        {
            game = gameParam;
            // Built from GameManager.game rather than gameParam, so GameManager.game must already
            // be set before this constructor runs.
            content = new ContentManager(GameManager.game.Services);
            content.RootDirectory = "Content";
            debugText = new Text("Debug//Debug");
        }
    
        /// <summary>
        /// This is the method for loading all the content for the game. This
        /// method is for if the screens will use the ScreenManager's content
        /// manager instead of their own one.
        /// </summary>
        public void LoadContent()
        {    
            //load the window
            safeArea = game.GraphicsDevice.Viewport.TitleSafeArea;
            viewPort = game.GraphicsDevice.Viewport;
            screenWidth = game.GraphicsDevice.Viewport.Width;
            screenHeight = game.GraphicsDevice.Viewport.Height;
            // Integer division happens before the conversion to float, so an odd width of 1281
            // gives a centre X of 640, not 640.5.
            screenCenter = new Vector2(screenWidth / 2, screenHeight / 2);
             
            // Only screens added with autoLoad true are loaded here; the others wait for
            // LoadScreen.
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                if(e.Value.autoLoad == true)
                    e.Value.LoadContent();
            }

            // A new SafeAreaWindow is built on every call, so calling LoadContent twice replaces
            // the earlier window.
            window = new SafeAreaWindow(this);
            window.LoadContent(content);
        }

        /// <summary>
        /// This is the method for loading all the content for the game. This
        /// method is for if the screens will use the their own content
        /// manager instead of the ScreenManager's one.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            //load the window
            safeArea = game.GraphicsDevice.Viewport.TitleSafeArea;
            viewPort = game.GraphicsDevice.Viewport;
            screenWidth = game.GraphicsDevice.Viewport.Width;
            screenHeight = game.GraphicsDevice.Viewport.Height;
            screenCenter = new Vector2(screenWidth / 2, screenHeight / 2);
            
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                // The screens load into the caller's content manager.
                if (e.Value.autoLoad == true)
                    e.Value.LoadContent(content);
            }

            window = new SafeAreaWindow(this);
            // The window always loads through the manager's own content manager, not the one
            // passed in.
            window.LoadContent(this.content);
        }

        /// <summary>
        /// This method is for unloading all the screens. This unload is for if
        /// the screens are using the ScreenManager's content manager
        /// </summary>
        public void UnloadScreens()
        {
            // Unloads every screen whatever its autoLoad flag, and keeps them all registered so
            // they can be loaded again.
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                e.Value.UnloadContent();
            }
        }

        /// <summary>
        /// This method is for unloading all the screens. This unload is for if
        /// the screens are using their own content manager
        /// </summary>
        public void UnloadScreens(ContentManager content)
        {
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                e.Value.UnloadContent(content);
            }
        }

        /// <summary>
        /// This method loads the content of one of the screens, for example
        /// one whose content was unloaded earlier without removing it. This
        /// method is for if the screens are using the ScreenManager's content
        /// manager instead of their own.
        /// </summary>
        public void LoadScreen(string name)
        {
            // Matches on myName, which AddScreen sets to the dictionary key, so at most one screen
            // matches. An unknown name does nothing.
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                if (e.Value.myName == name)
                    e.Value.LoadContent();
            }
        }

        /// <summary>
        /// This method loads the content of one of the screens, for example
        /// one whose content was unloaded earlier without removing it. This
        /// method is for if the screens are using their own content managers
        /// instead of the ScreenManager's one.
        /// </summary>
        public void LoadScreen(string name, ContentManager content)
        {
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                if (e.Value.myName == name)
                    e.Value.LoadContent(content);
            }
        }

        /// <summary>
        /// There are two ways to get rid of a screen. One is for removing a
        /// screen whose data will not be used again. The other is for a screen
        /// that I do not want to lose and just want to be able to reload it
        /// later without wasting time.
        /// This method is for just unloading the content of one of the screens
        /// withouth removing it. This is so it can be reloaded at a later time.
        /// This is for when the screens arec using the ScreenManager's content
        /// manager instead of their own.
        /// </summary>
        public void UnloadScreen(string name)
        {
            // An unknown name is ignored rather than throwing.
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                if (e.Value.myName == name)
                    e.Value.UnloadContent();
            }
        }

        /// <summary>
        /// There are two ways to get rid of a screen. One is for removing a
        /// screen whose data will not be used again. The other is for a screen
        /// that I do not want to lose and just want to be able to reload it
        /// later without wasting time. This method is for just unloading the
        /// content of one of the screens withouth removing it. This is so it
        /// can be reloaded at a later time. This method is for if the screens
        /// are using their own content managers instead of the ScreenManager's
        /// one.
        /// </summary>
        public void UnloadScreen(string name, ContentManager content)
        {
            foreach (KeyValuePair<string, Screen> e in screens)
            {
                if (e.Value.myName == name)
                    e.Value.UnloadContent(content);
            }
        }
        
        /// <summary>
        /// Calls all the screens Initialize methods
        /// </summary>
        public override void Initialize()
        {
            // Runs the base initialisation first. Screen sizes are then read from the viewport, so
            // the graphics device must already exist.
            base.Initialize();

            screenWidth = game.GraphicsDevice.Viewport.Width;
            screenHeight = game.GraphicsDevice.Viewport.Height;
            screenCenter = new Vector2(screenWidth / 2, screenHeight / 2);

            foreach (KeyValuePair<string, Screen> e in screens)
            {
                e.Value.Initialize();
            }

            debugText.LoadContent(content);
        }
        
        /// <summary>
        /// This method iterates through all the screens and calls the update
        /// method.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Walks screensCopy, not the dictionary, so update order follows OrderScreens:
            // overlays and the on-top screen update last.
            for (int i = 0; i < screensCopy.Count; i++)
            {
                if (screensCopy[i].Value.CurrentScreenState !=
                    Screen.ScreenState.Hidden &&
                    screensCopy[i].Value.CurrentScreenState !=
                    Screen.ScreenState.Overlayed)
                {
                    // When several screens are Active, the last one in screensCopy order wins
                    // activeScreen.
                    if (screensCopy[i].Value.CurrentScreenState ==
                        Screen.ScreenState.Active)
                        activeScreen = screensCopy[i].Value;

                    // Overlayed screens are left out of Update but are still drawn below, so they
                    // stay visible while frozen.
                    screensCopy[i].Value.Update(gameTime);
                }

            }

            // Let Screen Manager update itself
            base.Update(gameTime);
        }
        
        /// <summary>
        /// This method draws the screens onto the window/screen
        /// </summary>
        public void Draw(SpriteBatch sprBatch, PrimitiveBatch primBatch,
            GameTime gameTime)
        {

            // Draw order matches update order, so later screens in screensCopy are painted over
            // earlier ones.
            for (int i = 0; i < screensCopy.Count; i++)
            {
                if (screensCopy[i].Value.CurrentScreenState !=
                    Screen.ScreenState.Hidden)
                {
                    // Both Draw overloads are called on each screen, so a screen that overrides
                    // both draws twice.
                    screensCopy[i].Value.Draw(sprBatch, primBatch);
                    screensCopy[i].Value.Draw(sprBatch, primBatch, gameTime);
                }
            }

            // The mouse coordinate readout is drawn after all screens, so it always sits on top.
            sprBatch.Begin();
            mouse = Mouse.GetState();
            debugText.Draw(mouse.X + ", " + mouse.Y, 
                new Vector2(mouse.X, mouse.Y), Color.Orange);
            sprBatch.End();
        }

        /// <summary>
        /// This allows for resetting a certain screen into the state like the
        /// screen was when it was first loaded.
        /// </summary>
        public void ResetScreen(string name)
        {
            // An unknown name throws KeyNotFoundException.
            screens[name].Reset();
        }

        /// <summary>
        /// This method is for adding a new screen onto the Dictionary and 
        /// list.
        /// </summary>
        /// <param name="screen">Screen, the screen that is being added to the
        /// screen manager</param>
        public void AddScreen(string name, Screen screen)
        {
            // Adding without a flag means the screen is loaded by LoadContent.
            AddScreen(name, screen, true);
        }

        /// <summary>
        /// This method is for adding a new screen onto the Dictionary and 
        /// list.
        /// </summary>
        /// <param name="screen">Screen, the screen that is being added to the
        /// screen manager</param>
        public void AddScreen(string name, Screen screen, bool autoLoad)
        {
            // A duplicate name is ignored silently, and the screen passed in is not attached to
            // this manager.
            if (screens.ContainsKey(name)) return;

            //Sets the screen manager to the current screen
            screen.ScreenManager = this;

            // myName must equal the key, because LoadScreen and UnloadScreen search by myName.
            screen.myName = name;
            screen.autoLoad = autoLoad;

            // The dictionary and screensCopy must always hold the same screens; every add and
            // remove has to change both.
            screens.Add(name, screen);

            //updates the screenCopy list
            screensCopy.Add(new KeyValuePair<string, Screen>(name, screen));
        }

        /// <summary>
        /// This method is for telling a screen to transition onto the screen.
        /// No screen is passed as the one being transitioned from. This method
        /// is more for transitioning onto a level than just a layer.
        /// </summary>
        /// <param name="name">String, the name of the screen being 
        /// transitioned onto the screen</param>
        public void TransitionOn(string name)
        {
            // A null source screen tells the screen that nothing is being transitioned from.
            screens[name].TransitionOn(null);
        }

        /// <summary>
        /// This method is for transitioning a screen off of the screen. No
        /// screen is passed as the one being transitioned to. This method is
        /// more for transitioning off of a level than just a layer.
        /// </summary>
        /// <param name="name"></param>
        public void TransitionOff(string name)
        {
            screens[name].TransitionOff(null);
        }

        /// <summary>
        /// This method is used if there is no data being passed
        /// between screens and that there is not a screen you want on top. The
        /// placeholder methods allow you to just add the parameters you need.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being
        /// transitioned from</param>
        /// <param name="toScreen">String, the screen that is being
        /// transitioned to</param>
        public void SwapScreen(string fromScreen, string toScreen)
        {
            // The casts pick the four-argument overload; without them the call is ambiguous with
            // the params overloads.
            SwapScreen(fromScreen, toScreen, (string)null, (object[]) null);
        }

        /// <summary>
        /// This method is used if there is no data being passed
        /// between screens. The placeholder methods allow you to just add the
        /// parameters you need.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being 
        /// transitioned from</param>
        /// <param name="toScreen">String, the screen that is being
        /// transitioned to</param>
        /// <param name="onTop">String, the screen that is being forced on top
        /// of all the other screens</param>
        public void SwapScreen(string fromScreen, string toScreen, string onTop)
        {
            SwapScreen(fromScreen, toScreen, onTop, (object[])null);
        }

        /// <summary>
        /// This method is used if there is stuff being passed
        /// between screens, but there is no screens that want to be forced on
        /// top. The placeholder methods allow you to just add the parameters
        /// you need.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being
        /// transitioned from</param>
        /// <param name="toScreen">String, the screen that is being
        /// transitioned to</param>
        /// <param name="dataPassed">Array, this array is passed to the to
        /// screen to be sued in the scree manager. You can pass to Strings,
        /// array of single values, array of Vector2s, array of Vector3s, and
        /// array of Vector4s</param>
        public void SwapScreen(string fromScreen, string toScreen,
            params object[] dataPassed)
        {
            SwapScreen(fromScreen, toScreen, (string)null, dataPassed);
        }

        /// <summary>
        /// This method is used when you want to be able to transfer the data
        /// between the screens. This is also forcing a screen to be forced on
        /// top of all the other screens. This screen is usually a tutorial
        /// screen or item report screen that would need to overlayed.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being
        /// transitioned from</param>
        /// <param name="toScreen">STring, the screen that is being
        /// transitioned to</param>
        /// <param name="onTop">String, the screen that is being forced to be
        /// on top of all the other screens</param>
        /// <param name="dataPassed">Array, this array is passed to the to
        /// screen to be sued in the scree manager. You can pass to Strings,
        /// array of single values, array of Vector2s, array of Vector3s, and
        /// array of Vector4s</param>
        public void SwapScreen(string fromScreen, string toScreen,
            string onTop, params object[] dataPassed)
        {
            //Sets all the screens to on not on top
            for (int i = 0; i < screens.Count; i++)
            {
                // ElementAt on a dictionary rescans from the start each time, so this loop costs
                // O(n²) over the screen count.
                screens.ElementAt(i).Value.OnTop = false;
            }

            //sets the top screen
            if(onTop != null)
                screens[onTop].OnTop = true;

            //tells the from screen to transition off
            if (screens[toScreen].IsOverlay == false)
                screens[fromScreen].TransitionOff(screens[toScreen]);
            else
            {
                // An overlay leaves the from screen running beneath it instead of sending it off.
                screens[toScreen].Overlay(screens[fromScreen]);
            }

            //tells the to screen to transition on
            screens[toScreen].TransitionOn(screens[fromScreen]);

            //the data that the to screen will need
            if (dataPassed != null)
            {
                List<object> data = new List<object>();
                // The array is copied into a new list, so later changes to the caller's array do
                // not reach the screen.
                for (int i = 0; i < dataPassed.Count(); i++)
                    data.Add(dataPassed[i]);
                screens[toScreen].DataPassed = data;
            }

            // SwapEvent runs after DataPassed is set, so the target screen can read the data it
            // was sent.
            screens[toScreen].SwapEvent();

            //puts the overlays and the on-top screen back at the end of the update and draw order
            OrderScreens();
        }

        /// <summary>
        /// This method is used when you want to replace the to screen with
        /// an instance of the screen.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being
        /// transitioned from</param>
        /// <param name="toScreen">String, the screen that is being
        /// transitioned to</param>
        public void SwapReplace(string fromScreen, string toScreen)
        {
            SwapReplace(fromScreen, toScreen, (string)null, (object[])null);
        }

        /// <summary>
        /// This method is used when you want to replace the to screen with
        /// an instance of the screen.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being
        /// transitioned from</param>
        /// <param name="toScreen">String, the screen that is being
        /// transitioned to</param>
        /// <param name="dataPassed">Array, this array is passed to the to
        /// screen to be sued in the scree manager. You can pass to Strings,
        /// array of single values, array of Vector2s, array of Vector3s, and
        /// array of Vector4s</param>
        public void SwapReplace(string fromScreen, string toScreen,
            params object[] dataPassed)
        {
            SwapReplace(fromScreen, toScreen, (string)null, dataPassed);
        }

        /// <summary>
        /// This method is used when you want to replace the to screen with
        /// an instance of the screen.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being
        /// transitioned from</param>
        /// <param name="toScreen">String, the screen that is being
        /// transitioned to</param>
        /// <param name="onTop">String, the screen that is being forced to be
        /// on top of all the other screens</param>
        public void SwapReplace(string fromScreen, string toScreen,
            string onTop)
        {
            SwapReplace(fromScreen, toScreen, onTop, (object[])null);
        }

        /// <summary>
        /// This method is used when you want to replace the to screen with
        /// an instance of the screen.
        /// </summary>
        /// <param name="fromScreen">String, the screen that is being
        /// transitioned from</param>
        /// <param name="toScreen">String, the screen that is being
        /// transitioned to</param>
        /// <param name="onTop">String, the screen that is being forced to be
        /// on top of all the other screens</param>
        /// <param name="dataPassed">Array, this array is passed to the to
        /// screen to be sued in the scree manager. You can pass to Strings,
        /// array of single values, array of Vector2s, array of Vector3s, and
        /// array of Vector4s</param>
        public void SwapReplace(string fromScreen, string toScreen,
            string onTop, params object[] dataPassed)
        {
            //Gets a new instance of the screen
            Type type = screens[toScreen].GetType();
            // The screen type needs a public constructor that takes a ScreenManager, or
            // CreateInstance throws.
            Screen newScreen = (Screen)Activator.CreateInstance(type, this);
            // The replacement goes through AddScreen's default path, so autoLoad resets to true
            // and its content is not loaded here.
            ReplaceScreen(toScreen, toScreen, newScreen);
            
            //Sets all the screens to not be on the top
            for (int i = 0; i < screens.Count; i++)
            {
                screens.ElementAt(i).Value.OnTop = false;
            }
            if(onTop != null)
                screens[onTop].OnTop = true;
            
            //tells the from screen to transition off
            if (screens[toScreen].IsOverlay == false)
                screens[fromScreen].TransitionOff(screens[toScreen]);
            else
            {
                screens[toScreen].Overlay(screens[fromScreen]);
            }

            //tells the to screen to transition on
            screens[toScreen].TransitionOn(screens[fromScreen]);

            //the data that the to screen will need
            if (dataPassed != null)
            {
                List<object> data = new List<object>();
                for (int i = 0; i < dataPassed.Count(); i++)
                    data.Add(dataPassed[i]);
                screens[toScreen].DataPassed = data;
            }

            screens[toScreen].SwapEvent();

            // The new instance was added at the end of screensCopy; this puts the overlays and the
            // on-top screen back after it.
            OrderScreens();
        }

        /// <summary>
        /// This method allows for removing one screen and adding on a new
        /// screen.
        /// </summary>
        /// <param name="oldScreenName">String, name of the screen being
        /// removed</param>
        /// <param name="newScreenName">String, name of the screen being
        /// added</param>
        /// <param name="newScreen">Screen, the screen being added</param>
        public void ReplaceScreen(string oldScreenName, string newScreenName,
            Screen newScreen)
        {
            //removes the screen
            if (screens.ContainsKey(oldScreenName))
            {
                // Removing an old name that is absent is skipped, and the new screen is still
                // added.
                screens.Remove(oldScreenName);

                //removes the screen as well from the copy
                for (int i = 0; i < screensCopy.Count; i++)
                {
                    // After RemoveAt the loop index still advances, so an entry right after a
                    // removed one would be skipped. Names are unique, so at most one entry
                    // matches.
                    if (screensCopy[i].Key == oldScreenName)
                        screensCopy.RemoveAt(i);
                }
            }
            // If newScreenName is already a key, AddScreen ignores the call and the new screen is
            // dropped.
            AddScreen(newScreenName, newScreen);
        }

        /// <summary>
        /// This removes the screen from the list and dictionary
        /// </summary>
        /// <param name="screenName">String, name of teh screen being removed</param>
        public void RemoveScreen(string screenName)
        {
            //removes the screen
            if (screens.ContainsKey(screenName))
            {
                screens.Remove(screenName);

                //removes the screen as well from the copy
                for (int i = 0; i < screensCopy.Count; i++)
                {
                    if (screensCopy[i].Key == screenName)
                        screensCopy.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// This method puts the overlayed screen at the end of the list so
        /// that it is the last screen that get updated.
        /// </summary>
        public void OrderScreens()
        {
            // Final order is: normal screens in their existing order, then overlays in their
            // existing order, then the single on-top screen last.
            List<KeyValuePair<string, Screen>> tempList =
                new List<KeyValuePair<string, Screen>>();

            //gets the screen that is meant to be put on top
            KeyValuePair<string, Screen> topScreen =
                new KeyValuePair<string, Screen>();
            // Indexes screensCopy by the dictionary count, which relies on the two collections
            // being the same size.
            for (int i = 0; i < screens.Count; i++)
            {
                if (screensCopy[i].Value.OnTop)
                {
                    // If more than one screen has OnTop set, the last one found wins.
                    topScreen = screensCopy[i];
                }
                if (screensCopy[i].Value.IsOverlay)
                {
                    tempList.Add(screensCopy[i]);
                }
            }

            //removes the overlayed screen and puts it on the end of the list
            for (int i = 0; i < tempList.Count; i++)
            {
                // Remove then Add moves each overlay to the end while keeping the overlays in
                // their relative order.
                screensCopy.Remove(tempList[i]);
                screensCopy.Add(tempList[i]);
            }

            //puts the screen meant to be put on top on top
            if (topScreen.Value != null)
            {
                // A default pair has a null Value, which is how "no on-top screen" is detected.
                screensCopy.Remove(topScreen);
                screensCopy.Add(topScreen);
            }
        }

        /// <summary>
        /// This is for when the loading screen will be loaded and unloaded
        /// while loading a new screen or level
        /// </summary>
        /// <param name="loadingScreen">String, the name of the loading
        /// screen</param>
        /// <param name="screenToLoadName">String, name of the screen being
        /// loaded</param>
        public void LoadingScreen_BeginLoad(string loadingScreen,
            string screenToLoadName, Screen screenToLoad)
        {
            (screens[loadingScreen] as LoadingScreen).Load(screenToLoadName);
        }
    }
}
