// Temporary stand-in so the game compiles until the stubs project lands; replaced by the real stubs.
using System;
using System.Collections.Generic;
namespace Microsoft.Xna.Framework.Storage { public class StorageDevice { public bool IsConnected => true; public StorageContainer OpenContainer(string n) => new StorageContainer(); } public class StorageContainer : IDisposable { public string Path => "/tmp/x"; public void Dispose() {} } }
namespace Microsoft.Xna.Framework.GamerServices {
public enum MessageBoxIcon { Warning }
public class GamerServicesComponent : GameComponent { public GamerServicesComponent(Game g) : base(g) {} }
public class GamerPrivileges { public bool AllowPurchaseContent => true; }
public class Gamer { public string Gamertag { get; set; } public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection(); }
public class SignedInGamer : Gamer { public bool IsSignedInToLive => false; public PlayerIndex PlayerIndex { get; set; } public GamerPrivileges Privileges { get; } = new GamerPrivileges(); }
public class SignedInGamerCollection { public SignedInGamer this[PlayerIndex i] => null; }
public static class Guide {
 public static bool IsTrialMode => true;
 public static void ShowMarketplace(PlayerIndex p) {}
 public static void ShowSignIn(int a, bool b) {}
 public static IAsyncResult BeginShowMessageBox(PlayerIndex p, string a, string b, IEnumerable<string> c, int d, MessageBoxIcon e, AsyncCallback f, object g) => null;
 public static int? EndShowMessageBox(IAsyncResult r) => null;
 public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex p, AsyncCallback c, object o) => null;
 public static Microsoft.Xna.Framework.Storage.StorageDevice EndShowStorageDeviceSelector(IAsyncResult r) => null;
}}
