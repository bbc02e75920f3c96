namespace XnaLibrary
{
    /// <summary>
    /// What a player can do, independent of the button that does it. InputManager maps each
    /// action to game pad buttons; the comment on each member names them.
    /// </summary>
    public enum Actions
    {
        /// <summary>A: starts a battle from its intro.</summary>
        Accept,
        /// <summary>B: takes back a purchase in the store grids, leaves a screen.</summary>
        Cancel,
        /// <summary>Left shoulder: shows the whole level on the map.</summary>
        LeftShoulder,
        /// <summary>A: starts a versus battle from its intro.</summary>
        Menu,
        /// <summary>B: closes the controls screen.</summary>
        MenuBack,
        /// <summary>D-pad down or left stick down.</summary>
        MenuDown,
        /// <summary>A: leaves the end-game screen.</summary>
        MenuOK,
        /// <summary>D-pad right or left stick right.</summary>
        MenuRight,
        /// <summary>A: clicks the option arrow under the cursor.</summary>
        MenuSelect,
        /// <summary>D-pad left or left shoulder: previous option of the switch under the cursor.</summary>
        MenuSwitchLeft,
        /// <summary>D-pad right or right shoulder: next option of the switch under the cursor.</summary>
        MenuSwitchRight,
        /// <summary>D-pad up or left stick up.</summary>
        MenuUp,
        /// <summary>X: ready to go on from a store.</summary>
        Ready,
        /// <summary>A: starts a cavemen battle from its intro.</summary>
        ScreenContinue,
        /// <summary>A: buys the item under the cursor, starts a battle or the tutorial's next step.</summary>
        Select,
        /// <summary>A: starts the last cavemen battle from its intro.</summary>
        SelectPressed,
        /// <summary>A: skips a cutscene.</summary>
        SkipCutscene,
        /// <summary>Y: the store's stats button when no cutscene follows the store.</summary>
        ViewStats
    }
}
