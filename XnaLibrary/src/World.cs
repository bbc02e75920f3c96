using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaLibrary
{
    public enum World
    {
        Beach,
        Cave,
        Completedlevel1,
        Desert,
        End,
        Forest,
        MountainPeak,
        MountainPeak2,
        Mountains,
        Space,
        SpaceStage,
        Start,
        Tutorial,
        Valley,
        World1,
        World6,
        beach,
        desert,
        forest
    }
}
