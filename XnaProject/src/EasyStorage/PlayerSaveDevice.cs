using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace EasyStorage
{
	///<summary>
	/// A device used to save data using Player's storage tools.
	///</summary>
	public sealed class PlayerSaveDevice : SaveDevice
	{
		///<summary>
		/// Defines a device responsible for saving game data.
		///</summary>
		///<param name="storageContainerName">
		/// The name of the save data
		/// container that we'll add our data to.
		///</param>
		///<param name="player">The player we are waiting on.</param>
		public PlayerSaveDevice(string storageContainerName, PlayerIndex player)
			: base(storageContainerName)
		{
			// This one player is used both for the storage selector and for every prompt the base
			// raises.
			Player = player;
		}

		///<see cref="EasyStorage.SaveDevice.GetStorageDevice(AsyncCallback)"/>
		protected override void GetStorageDevice(AsyncCallback callback)
		{
			// The storage selector is shown for this player; the result arrives asynchronously
			// through callback.
			Guide.BeginShowStorageDeviceSelector(Player, callback, null);
		}

		///<see cref="EasyStorage.SaveDevice.PrepareEventArgs(SaveDeviceEventArgs)"/>
		protected override void PrepareEventArgs(SaveDeviceEventArgs args)
		{
			base.PrepareEventArgs(args);
			// Prompts raised by the base device are routed to the same player who chose the
			// storage.
			args.PlayerToPrompt = Player;
		}
	}
}
