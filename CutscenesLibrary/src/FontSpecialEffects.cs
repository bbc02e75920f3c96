namespace CutscenesLibrary 
{
  using System;

  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Content;
  using Microsoft.Xna.Framework.Graphics;

  /// <summary>
  /// Singleton holding the fonts, palette, sprite batch and off-screen surface. Initialise must run
  /// before any other instance method, since every field starts null.
  /// </summary>
  public sealed class FontSpecialEffects
  {
    /// <summary>
    /// An empty static constructor keeps the type from being marked beforefieldinit, so the
    /// instance is created on first access to the class.
    /// </summary>
    static FontSpecialEffects()
    {
    }

    FontSpecialEffects()
    {
    }

    static readonly FontSpecialEffects instance = new FontSpecialEffects();

    public static FontSpecialEffects Instance
    {
      get { return instance; }
    }


    /// <summary>
    /// Texture Fonts
    /// </summary>
    private ContentManager _content;
    private GraphicsDevice _graphics;
    private SpriteBatch _spriteBatch;
    private RenderTarget2D _renderTarget;

    /// <summary>
    /// Colour Array
    /// </summary>
    private Color[] Colours = new Color[] 
        {
        Color.White,            
        Color.Black, 
        Color.Red, 
        Color.Green, 
        Color.Blue, 
        Color.Yellow, 
        Color.Green, 
        Color.Magenta, 
        Color.Aqua, 
        Color.Purple, 
        Color.Coral, 
        Color.Crimson, 
        Color.DarkGray, 
        Color.DarkRed, 
        Color.DarkGreen, 
        Color.DarkBlue, 
        Color.Gold, 
        Color.GreenYellow, 
        Color.Indigo, 
        Color.Lavender, 
        Color.Lime, 
        Color.Maroon, 
        Color.Navy, 
        Color.OrangeRed, 
        Color.PeachPuff, 
        Color.HotPink, 
        Color.Olive, 
        Color.Plum, 
        Color.Salmon, 
        Color.Silver, 
        Color.SlateBlue, 
        Color.Snow, 
        Color.Violet, 
        Color.WhiteSmoke, 
        };

    /// <summary>
    /// Fonts
    /// </summary>
    private SpriteFont[] internalFonts = new SpriteFont[30];
    private SpriteFont[] externalFonts = new SpriteFont[30];


    /// <summary>
    /// Only slots 0 to 20 are filled, so a fontID from 21 to 29 returns null and fails in
    /// MeasureString; 30 or more throws. Each index pairs one inner font with one outer font, for
    /// example 7 gives "fonts/Internal07" and "fonts/External07".
    /// </summary>
    private void LoadFonts()
    {
      for (int a = 0; a < 21; a++)
      {
        internalFonts[a] = _content.Load<SpriteFont>("fonts/Internal" + a.ToString("00"));
        externalFonts[a] = _content.Load<SpriteFont>("fonts/External" + a.ToString("00"));
      }

    }

    // Typical, Set-Up Type functions
    public void Initialise(ContentManager content, GraphicsDevice graphics)
    {
      _content = content;
      _graphics = graphics;
      _spriteBatch = new SpriteBatch(_graphics);
      // The 1280 by 720 request is replaced inside CreateRenderTarget by the back buffer size.
      _renderTarget = CreateRenderTarget(_graphics, 1280, 720, 1, SurfaceFormat.Color);

      LoadFonts();

    }

    /// <summary>
    /// Utility Methods
    /// </summary>
    public static RenderTarget2D CreateRenderTarget(GraphicsDevice device, int width, int height, int numberLevels, SurfaceFormat surface)
    {
      // When the surface format is swapped for the display format, the multisample check is
      // skipped and the device's multisample type is kept.
      int sampleType = device.PresentationParameters.MultiSampleCount;
      SurfaceFormat selectedFormat;
      DepthFormat selectedDepth;
      int selectedSampleType;

      if (!GraphicsAdapter.DefaultAdapter.QueryRenderTargetFormat(device.GraphicsProfile, surface, DepthFormat.Depth24Stencil8,
          sampleType, out selectedFormat, out selectedDepth, out selectedSampleType) && selectedFormat != surface)
      {
        surface = device.DisplayMode.Format;
      }
      else if (selectedSampleType != sampleType)
      {
        sampleType = 0;
      }

      // The width and height arguments are overwritten here, so the result always matches the back
      // buffer, adjusted to what the hardware accepts.
      CheckTextureSize(device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight, out width, out height);

      return new RenderTarget2D(device, width, height, numberLevels > 1, surface, DepthFormat.Depth24Stencil8, sampleType, RenderTargetUsage.DiscardContents);
    }

    public static bool CheckTextureSize(int width, int height, out int newwidth, out int newheight)
    {
      bool resize = false;
      // The Reach profile limits textures to 2048 and asks for power-of-two sizes; HiDef allows 4096.
      bool requiresPower2 = !GraphicsAdapter.DefaultAdapter.IsProfileSupported(GraphicsProfile.HiDef);
      int maxTextureSize = requiresPower2 ? 2048 : 4096;

      if (requiresPower2)
      {
        resize = true;
        // Rounds up to a power of two, for example 720 becomes 1024 and 1280 becomes 2048. A size
        // of zero gives the log of zero, which is negative infinity, and that does not convert to
        // a usable size.
        double power = Math.Ceiling(Math.Log(width) / Math.Log(2.0));
        width = (int)Math.Pow(2.0, power);
        power = Math.Ceiling(Math.Log(height) / Math.Log(2.0));
        height = (int)Math.Pow(2.0, power);
      }

      // The clamp runs last, so a power-of-two size can still be cut below what that rule
      // requires.
      newwidth = Math.Min(maxTextureSize, width);
      newheight = Math.Min(maxTextureSize, height);
      return resize;
    }

    public static DepthFormat CreateDepthStencil(RenderTarget2D target)
    {
      return target.DepthStencilFormat;
    }
    /// <summary>
    /// Falls back to the target's own depth format when the target was not made with the requested
    /// one.
    /// </summary>
    public static DepthFormat CreateDepthStencil(RenderTarget2D target, DepthFormat depth)
    {
      if (target.DepthStencilFormat == depth)
      {
        return depth;
      }

      return CreateDepthStencil(target);
    }

    public Texture2D ProduceOutlineFontTexture(string textOutput, int fontID, int internalColourID, int externalColourID)
    {

      // Setting up variables, from chosen options; colour, font and max row width:
      Color internalColour = Colours[internalColourID];
      Color externalColour = Colours[externalColourID];
      int maxRowWidth = 1000;
      SpriteFont internalFont = internalFonts[fontID];
      SpriteFont externalFont = externalFonts[fontID];
      // This is measured with the outer font over the whole string. Its Y value is the height of
      // one row, and its X value is used after drawing to tell whether any wrapping happened.
      Vector2 textSize = externalFont.MeasureString(textOutput);

      // new render target
      _graphics.SetRenderTarget(_renderTarget);

      // set the new depth stencil
      DepthStencilState old = _graphics.DepthStencilState;
      _graphics.DepthStencilState = DepthStencilState.Default;

      Color clearColor = Color.Yellow;

      // fully transparent version of the current color
      // we are clearing the texture with a transparent background
      // so we can draw the text without a background.
      clearColor *= 0;

      // clear the render target
      _graphics.Clear(clearColor);

      _spriteBatch.Begin();

      // The inner glyph is offset by 2 pixels inside the outer glyph, which leaves the outline
      // around it.
      Vector2 internalFontPos = new Vector2(2, 2);
      Vector2 externalFontPos = Vector2.Zero;

      foreach (char c in textOutput)
      {
        // Draw the External Font first		
        _spriteBatch.DrawString(externalFont, c.ToString(), externalFontPos, externalColour);

        // Draw the Internal Font:
        _spriteBatch.DrawString(internalFont, c.ToString(), internalFontPos + externalFontPos, internalColour);

        // Enforce Spacing Values Equal to the Original Font Width, Including Inbuilt Spacing
        externalFontPos.X += externalFont.MeasureString(c.ToString()).X;

        // Wrapping happens after a character, so a row can run one glyph past 1000.
        if (externalFontPos.X > maxRowWidth)
        {
          externalFontPos.X = 0;
          externalFontPos.Y += textSize.Y;
        }

      }

      _spriteBatch.End();

      // and onto the graphics device back buffer
      _graphics.SetRenderTarget(null);

      // reset the depth stencil
      _graphics.DepthStencilState = old;

      // Wrapped text is cropped to 1024 wide. Otherwise the crop is the pen position plus 24, for
      // example 300 becomes 324.
      if (textSize.X > maxRowWidth)
      {
        externalFontPos.X = 1024;
      }
      else
      {
        externalFontPos.X = externalFontPos.X + 24;
      }
      externalFontPos.Y += textSize.Y;

      Rectangle cropped = new Rectangle(0, 0, (int)externalFontPos.X, (int)externalFontPos.Y);

      if (cropped.Width > 1024)
        cropped.Width = 1024;

      if (cropped.Height > 1024)
        cropped.Height = 1024;

      // The crop must also fit inside the surface, or GetData fails.
      if (cropped.Width > _renderTarget.Width)
        cropped.Width = _renderTarget.Width;

      if (cropped.Height > _renderTarget.Height)
        cropped.Height = _renderTarget.Height;

      // Both sides are at most 1024, which keeps this array to about one million entries.
      Color[] croppedPixel = new Color[cropped.Width * cropped.Height];

      Texture2D pictureThumbnail = new Texture2D(_graphics, cropped.Width, cropped.Height, false, SurfaceFormat.Color);

      _renderTarget.GetData<Color>(0, cropped, croppedPixel, 0, cropped.Width * cropped.Height);

      pictureThumbnail.SetData(croppedPixel);

      return pictureThumbnail;

    }


    //Easy to Investigate function for Fonts with Borders
    public void DrawOutlineFontTexture(
        SpriteBatch spriteBatch,
        Vector2 startPosition,
        string textOutput,
        string internalFontName,
        Color internalColour,
        string externalFontName,
        Color externalColour
                                      )
    {
      SpriteFont internalFont = _content.Load<SpriteFont>(internalFontName);
      SpriteFont externalFont = _content.Load<SpriteFont>(externalFontName);
      // This method uses an inner offset of 5 pixels, not 2, and it never wraps. It loads fonts
      // through the content manager on every call, so Initialise must have run first.
      Vector2 internalFontPos = new Vector2(5, 5);
      Vector2 externalFontPos = startPosition;

      float rotation = 0;

      foreach (char c in textOutput)
      {
        spriteBatch.DrawString(externalFont, c.ToString(), externalFontPos, externalColour, rotation,
            Vector2.Zero, 1, SpriteEffects.None, 0);
        spriteBatch.DrawString(internalFont, c.ToString(), internalFontPos + externalFontPos, internalColour,
            rotation, Vector2.Zero, 1, SpriteEffects.None, 0);
        //Enforce Spacing Values Equal to the Original Font Width, Including Inbuilt Spacing
        externalFontPos.X = externalFontPos.X + externalFont.MeasureString(c.ToString()).X;
      }
    }


  }

}
