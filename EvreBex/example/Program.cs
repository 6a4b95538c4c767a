// One short example of the SDK's jobs on the native stand-in: each call prints what it returned,
// each handler what it received.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvreBex.API;

static class Program
{
	/// <summary>
	/// Every network argument below uses this one value, so GooglePlay (2) is the network that each
	/// call sees.
	/// </summary>
	const SocialNetwork.SocialNetworkProfiler Net = SocialNetwork.SocialNetworkProfiler.GooglePlay;

	static void P(string line)
	{
		Console.WriteLine(line);
	}

	static string Show(Dictionary<string, string> d)
	{
		// A null dictionary prints as null; otherwise the pairs are joined in enumeration order,
		// e.g. from=shop, slot=2.
		return d == null ? "null" : string.Join(", ", d.Select(p => p.Key + "=" + p.Value));
	}

	static void Main()
	{
		// 1. Core
		P("Create before Core.Init: " + Profile.Create("early"));
		// Registered before Core.Init; the handler's own text says it is not expected to run, and
		// step 7 registers another handler for the same channel 0.
		ServerArticles.Init(0, (channel, qty) => P("never called before Core.Init"));
		// Core.Init returns -2 and leaves Initialized false when Native.Available is false.
		// Otherwise it passes on the nativeInit result and sets Initialized only when that result
		// is 0.
		P("Core.Init: " + Core.Init(1280, 720, "en", false, 0, 0, 0, true) + ", Initialized: " + Core.Initialized());

		// 2 and 3. Profiles and their data: the save handler gives the active profile's bytes, the load handler gets them back
		byte[] data = new byte[0];
		// The handler captures the local data variable, so each later assignment to data changes
		// what the next save hands over.
		Profile.SetSaveCallback(() => { P("save handler gives " + Encoding.UTF8.GetString(data)); return data; });
		// A load replaces data with the received bytes, so the next save gives back what was
		// loaded last.
		Profile.SetLoadCallback(bytes => { data = bytes; P("load handler got '" + Encoding.UTF8.GetString(bytes) + "'"); });
		P("Create(\"\"): " + Profile.Create("") + ", name 0: " + Profile.ProfileGetNameByIndex(0));
		data = Encoding.UTF8.GetBytes("level 3");
		P("Create(\"Ann\"): " + Profile.Create("Ann"));
		data = Encoding.UTF8.GetBytes("level 7");
		P("ProfileNameExists(\"Ann\"): " + Profile.ProfileNameExists("Ann") + ", GetProfileIndexByName: " + Profile.GetProfileIndexByName("Ann"));
		P("ProfileRenameActiveProfile(\"Bea\"): " + Profile.ProfileRenameActiveProfile("Bea") + ", name 1: " + Profile.ProfileGetNameByIndex(1));
		P("ActivatePrev: " + Profile.ActivatePrev());
		P("ActivateNext: " + Profile.ActivateNext());
		P("Activate(0): " + Profile.Activate(0));
		P("GetQuantity: " + Profile.GetQuantity() + ", GetActiveProfileIndex: " + Profile.GetActiveProfileIndex());
		Profile.GetActiveProfileInfo(Net);
		P("Delete: " + Profile.Delete() + ", name 0: " + Profile.ProfileGetNameByIndex(0));

		// 4. Scores
		Scores.RegisterSubmitScoreCallBack((result, global, month, week) => P("submit handler: result " + result + ", rank " + global + "/" + month + "/" + week));
		// Rows print as position, name and points, e.g. 1 Ann 500 (you) for the player's own row;
		// a null list prints as null.
		Scores.RegisterGetScoresCallBack((result, scores) => P("scores handler: result " + result + ", rows: "
			+ (scores == null ? "null" : string.Join("; ", scores.Select(s => s.Position + " " + s.Name + " " + s.Points + (s.User ? " (you)" : ""))))));
		Scores.SubmitScores(1, 500, Net, false, false);
		Scores.GetScores(1, Net, 0, 10, 0, 0, false, false);
		Scores.GetScores(2, Net, 0, 10, 0, 0, false, false);

		// 5. Purchases
		Purchases.RegisterPurchaseCallback((product, state, dict) => P("purchase handler: product " + product + ", " + state + ", data: " + Show(dict)));
		P("PurchaseProduct(5): " + Purchases.PurchaseProduct(5));
		P("PurchaseProduct(6, data): " + Purchases.PurchaseProduct(6, new Dictionary<string, string> { { "from", "shop" }, { "slot", "2" } }));
		Purchases.RestoreTransactions(false);

		// 6. Promo
		Promo.SetBonusesCallback(bonuses => P("bonuses handler: " + bonuses.Count + " bonuses " + Show(bonuses)));
		Promo.CheckBonuses(0);
		P("IsBonusesSupported: " + Promo.IsBonusesSupported());
		Promo.ShowPromocodeForm();

		// 7. Server articles
		ServerArticles.Init(0, (channel, qty) => P("articles handler: channel " + channel + ", " + qty + " unread"));
		// The Anchor values are combined with a bitwise OR, TOP with LEFT.
		ServerArticles.ShowButton(10, 10, ServerArticles.Anchor.TOP | ServerArticles.Anchor.LEFT);
		ServerArticles.Show();
		P("IsShown: " + ServerArticles.IsShown() + ", GetQuantity(true/false): " + ServerArticles.GetQuantity(true) + "/" + ServerArticles.GetQuantity(false));
		// Hide and HideButton come before the second IsShown, so that value reflects the state
		// after hiding.
		ServerArticles.Hide();
		ServerArticles.HideButton();
		P("IsShown: " + ServerArticles.IsShown() + ", IsSupported: " + ServerArticles.IsSupported());
	}
}
