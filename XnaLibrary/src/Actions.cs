using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public enum Actions
    {
        Accept,
        Cancel,
        LeftShoulder,
        Menu,
        MenuBack,
        MenuDown,
        MenuOK,
        MenuRight,
        MenuSelect,
        MenuSwitchLeft,
        MenuSwitchRight,
        MenuUp,
        Ready,
        ScreenContinue,
        Select,
        SelectPressed,
        SkipCutscene,
        ViewStats
    }
}
