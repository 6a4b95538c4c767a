/*
 * Calls the SDK's static classes as a game would, on the native library loaded through P/Invoke,
 * with two extra native exports that seed bonuses and articles. The static constructor records the
 * state before Core.Init once; the instance constructor empties profiles and data handlers before
 * each test. Test parallelism is turned off for the whole assembly, since the SDK's state is
 * static and shared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using EvreBex.API;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The SDK part through its public API, as a game calls it, on the native stand-in.
public class SdkTests
{
	const SocialNetwork.SocialNetworkProfiler Net = SocialNetwork.SocialNetworkProfiler.GooglePlay;

	/// <summary>
	/// Seeds a bonus key and value that Promo.CheckBonuses later hands to its callback as a
	/// dictionary.
	/// </summary>
	[DllImport("hcsdkunity")]
	static extern void standin_add_bonus(string key, string value);

	[DllImport("hcsdkunity")]
	static extern void standin_add_article(int channel);

	// Core's state is static: what a game gets before Core.Init is taken once, before any test here runs.
	static readonly int createBeforeInit, initResult;
	/// <summary>
	/// Counts article callbacks fired before Core.Init; CoreInitOpensTheSdk expects none.
	/// </summary>
	static int articlesBeforeInit;

	static SdkTests()
	{
		// Before Init, Create fails with -3, and ServerArticles.Init reports nothing.
		createBeforeInit = Profile.Create("early");
		ServerArticles.Init(0, (channel, qty) => articlesBeforeInit++);
		initResult = Core.Init(800, 600, "en", false, 0, 0, 0, true);
	}

	// Each test starts with no profiles and no data handlers.
	public SdkTests()
	{
		// Clearing the handlers stops an earlier test's lambdas from receiving this test's profile
		// data.
		Profile.SetLoadCallback(null);
		Profile.SetSaveCallback(null);
		// Delete returns the new active index, and -1 once the last profile is gone or none
		// exists, which ends the loop.
		while (Profile.Delete() >= 0) { }
	}

	[Fact]
	public void CoreInitOpensTheSdk()
	{
		Assert.Equal(-3, createBeforeInit);
		Assert.Equal(0, articlesBeforeInit);
		Assert.Equal(0, initResult);
		Assert.True(Core.Initialized());
		Assert.Equal(0, Profile.Create("after"));
	}

	[Fact]
	public void ProfilesAreCreatedFoundRenamedSwitchedAndDeleted()
	{
		// Create returns 0 on success rather than the new index; an empty name becomes
		// "defaultUnityName", and each new profile becomes the active one.
		Assert.Equal(0, Profile.Create(""));
		Assert.Equal(0, Profile.Create("Ann"));
		Assert.Equal("defaultUnityName", Profile.ProfileGetNameByIndex(0));
		Assert.True(Profile.ProfileNameExists("Ann"));
		Assert.False(Profile.ProfileNameExists("Bea"));
		Assert.Equal(1, Profile.GetProfileIndexByName("Ann"));
		Assert.Equal(1, Profile.GetActiveProfileIndex());
		Assert.True(Profile.ProfileRenameActiveProfile("Bea"));
		Assert.Equal(-1, Profile.GetProfileIndexByName("Ann"));
		Assert.Equal("Bea", Profile.ProfileGetNameByIndex(1));
		// Switching wraps around: from index 1, Prev gives 0, Next gives 1, and Next again wraps
		// to 0.
		Assert.Equal(0, Profile.ActivatePrev());
		Assert.Equal(1, Profile.ActivateNext());
		Assert.Equal(0, Profile.ActivateNext());
		Assert.True(Profile.Activate(1));
		Assert.Equal(2, Profile.GetQuantity());
		Profile.GetActiveProfileInfo(Net);
		// Deleting active index 1 of 2 returns 0, the index of the one left.
		Assert.Equal(0, Profile.Delete());
		Assert.Equal(1, Profile.GetQuantity());
		Assert.Equal("defaultUnityName", Profile.ProfileGetNameByIndex(0));
	}

	[Fact]
	public void SavedBytesComeBackWhenTheProfileIsActiveAgain()
	{
		byte[] data = null;
		// On a switch, the save handler's bytes are kept for the profile being left, and the load
		// handler gets those of the profile entered, empty for a new one: Ann keeps {1,2,3} and
		// Bea keeps {9}.
		Profile.SetSaveCallback(() => data);
		Profile.SetLoadCallback(bytes => data = bytes);
		Profile.Create("Ann");
		Assert.Empty(data);
		data = new byte[] { 1, 2, 3 };
		Profile.Create("Bea");
		Assert.Empty(data);
		data = new byte[] { 9 };
		Assert.True(Profile.Activate(0));
		Assert.Equal(new byte[] { 1, 2, 3 }, data);
		Profile.ActivateNext();
		Assert.Equal(new byte[] { 9 }, data);
	}

	[Fact]
	public void ScoresReachTheHandlersWithRankAndOwnRow()
	{
		var ranks = new List<string>();
		Scores.Score[] rows = null;
		Scores.RegisterSubmitScoreCallBack((result, global, month, week) => ranks.Add(result + " " + global + " " + month + " " + week));
		Scores.RegisterGetScoresCallBack((result, scores) => rows = scores);
		Profile.Create("Ann");
		Scores.SubmitScores(11, 50, Net, false, false);
		Profile.Create("Bea");
		Scores.SubmitScores(11, 70, Net, false, false);
		Profile.Activate(0);
		Scores.SubmitScores(11, 40, Net, false, false);
		// The ranks are global, month and week. Ann 50 and then Bea 70 each rank 1; Ann's later 40
		// keeps her best 50, which ranks 2 behind Bea.
		Assert.Equal(new[] { "0 1 1 1", "0 1 1 1", "0 2 2 2" }, ranks);
		Scores.GetScores(11, Net, 0, 10, 0, 0, false, false);
		// User is true only on the active profile's row; a board with no scores gives null rows.
		Assert.Equal(new[] { "1 Bea 70 False", "2 Ann 50 True" }, rows.Select(s => s.Position + " " + s.Name + " " + s.Points + " " + s.User));
		Scores.GetScores(12, Net, 0, 10, 0, 0, false, false);
		Assert.Null(rows);
	}

	[Fact]
	public void PurchasesComeBackUnpaidWithTheirData()
	{
		var got = new List<string>();
		Purchases.RegisterPurchaseCallback((product, state, dict) => got.Add(product + " " + state + " "
			+ (dict == null ? "null" : string.Join(",", dict.Select(p => p.Key + "=" + p.Value)))));
		// The purchase call succeeds, but by the time RestoreTransactions returns, each purchase
		// has been reported canceled, with its data dictionary or null.
		Assert.True(Purchases.PurchaseProduct(3));
		Assert.True(Purchases.PurchaseProduct(4, new Dictionary<string, string> { { "from", "shop" }, { "slot", "2" } }));
		Purchases.RestoreTransactions(false);
		Assert.Equal(new[] { "3 PURCHASE_STATE_CANCELED null", "4 PURCHASE_STATE_CANCELED from=shop,slot=2" }, got);
	}

	[Fact]
	public void BonusesArriveAsADictionary()
	{
		Dictionary<string, string> got = null;
		standin_add_bonus("gold", "100");
		Promo.SetBonusesCallback(bonuses => got = bonuses);
		Promo.CheckBonuses(0);
		Assert.Equal("100", got["gold"]);
		Assert.True(Promo.IsBonusesSupported());
		Promo.ShowPromocodeForm();
	}

	[Fact]
	public void ArticlesReportTheirChannelAndCount()
	{
		var got = new List<string>();
		standin_add_article(0);
		standin_add_article(0);
		standin_add_article(5);
		// Each Init reports its channel's article count: two on channel 0 and one on 5.
		ServerArticles.Init(5, (channel, qty) => got.Add(channel + ":" + qty));
		ServerArticles.Init(0, (channel, qty) => got.Add(channel + ":" + qty));
		Assert.Equal(new[] { "5:1", "0:2" }, got);
		ServerArticles.ShowButton(0, 0, ServerArticles.Anchor.TOP | ServerArticles.Anchor.LEFT);
		ServerArticles.Show();
		Assert.True(ServerArticles.IsShown());
		Assert.Equal(2, ServerArticles.GetQuantity(true));
		Assert.Equal(0, ServerArticles.GetQuantity(false));
		ServerArticles.Hide();
		ServerArticles.HideButton();
		Assert.False(ServerArticles.IsShown());
		Assert.True(ServerArticles.IsSupported());
	}

	[Fact]
	public void NoMoreThanEightProfiles()
	{
		for (int i = 0; i < 8; i++)
			Assert.Equal(0, Profile.Create("P" + i));
		// The ninth Create returns -1 and adds no profile.
		Assert.Equal(-1, Profile.Create("P8"));
		Assert.Equal(8, Profile.GetQuantity());
		Assert.False(Profile.ProfileNameExists("P8"));
	}

	[Fact]
	public void RenameToATakenNameFails()
	{
		Profile.Create("Ann");
		Profile.Create("Bea");
		Assert.False(Profile.ProfileRenameActiveProfile("Ann"));
		Assert.Equal("Bea", Profile.ProfileGetNameByIndex(1));
	}

	[Fact]
	public void WithoutAProfileSwitchingFails()
	{
		// With no profiles, activation fails, Next and Delete give -1, and a name lookup gives "".
		Assert.False(Profile.Activate(0));
		Assert.Equal(-1, Profile.ActivateNext());
		Assert.Equal(-1, Profile.Delete());
		Assert.False(Profile.ProfileRenameActiveProfile("Ann"));
		Assert.Equal("", Profile.ProfileGetNameByIndex(0));
		Profile.Create("Ann");
		// An out-of-range index fails, and deleting the only profile gives -1, as at the end of
		// the constructor's loop.
		Assert.False(Profile.Activate(1));
		Assert.Equal(-1, Profile.Delete());
	}

	[Fact]
	public void ScoresOutsideTheWindowFlagNoRow()
	{
		Scores.Score[] rows = null;
		Scores.RegisterGetScoresCallBack((result, scores) => rows = scores);
		Profile.Create("Ann");
		Scores.SubmitScores(21, 10, Net, false, false);
		Profile.Create("Bea");
		Scores.SubmitScores(21, 30, Net, false, false);
		Profile.Activate(0);
		// A one-row window from 0 holds only Bea's top score, so the active Ann has no row; a
		// window starting past the two scores gives null.
		Scores.GetScores(21, Net, 0, 1, 0, 0, false, false);
		Assert.False(Assert.Single(rows).User);
		Assert.Equal("Bea", rows[0].Name);
		Scores.GetScores(21, Net, 5, 10, 0, 0, false, false);
		Assert.Null(rows);
	}
}
