using System.Linq;
using UnityEngine;
using Xunit;

// Buying coins (the lobby's ad page and buy menu through Billing and the billing plug-in's
// stand-in), the ad links, and MoneyTool's redemption codes in map3.
public class BuyTests
{
	const int Start = 100000;

	static int Balance(string account) => Play.Server.Accounts[account].balance;

	// Logs in and waits in the lobby until map2gui has read the ad page and its banner.
	static void Lobby(string account)
	{
		Play.StartServer(balance: Start);
		Assert.True(Play.Login(account), Play.Screen());
		Assert.True(Play.Until(() => test.billininfo[7] != null && Play.Count("adv1.png -> ") > 0), Play.Screen());
	}

	// The lobby's buy button (v[0] button 6), then the buy menu's item n (1..4).
	static void Buy(int item)
	{
		Play.Click(59, 580);
		Assert.True(Play.Until(() => Play.Shows("Buy Virtual game coin"), 3), Play.Screen());
		Draw label = Engine.Draws.Where(d => d.Kind == "Label" && (d.Text ?? "").StartsWith("Buy Virtual")).ElementAt(item - 1);
		Play.ClickOn(label);
	}

	[Fact]
	public void BuyMenuLabelsComeFromTheAdPage()
	{
		Lobby("buyer01");
		// The ad page named the banner, which the lobby shows on its button 5.
		Assert.Equal(1, Play.Count("getadv1.php"));
		Assert.NotNull(map2gui.menus[0].btnpic[15].imageBytes);
		Play.Click(59, 580);
		Assert.True(Play.Until(() => Play.Shows("Buy"), 3), Play.Screen());
		for (int i = 0; i < 4; i++)
		{
			Assert.True(Play.Shows("Buy Virtual game coin " + Play.Server.ItemPoints[i] + " points"), Play.Screen());
			Assert.Equal("" + Play.Server.ItemPrice[i], test.billininfo[i * 2]);
			Assert.Equal("" + Play.Server.ItemPoints[i], test.billininfo[i * 2 + 1]);
		}
		// Its close button shuts it.
		Play.Click(782, 55);
		Assert.False(Play.Shows("Buy Virtual game coin"), Play.Screen());
	}

	[Fact]
	public void PurchaseEndsInTheFailureMessage()
	{
		Lobby("buyer02");
		Buy(1);
		Assert.True(Play.Until(() => Play.Shows("purchase fail"), 3), Play.Screen());
		Play.Frames(10);
		Assert.Equal(0, Play.Count("op4214"));
		Assert.Equal(Start, Balance("buyer02"));
		Assert.Equal(Start, gamedata.LogInAccountMoney);
		// The failure leaves no purchase pending: after closing the message another can start.
		Play.CloseMessage();
		Assert.Equal(string.Empty, test.domoneyidstr);
		Buy(2);
		Assert.True(Play.Until(() => Play.Shows("purchase fail:super8type0money30000"), 3), Play.Screen());
	}

	[Fact]
	public void TestMadeSuccessSends4214AndTheBalanceRises()
	{
		Lobby("buyer03");
		GoogleIAB.testPurchaseSucceeds = true;
		try
		{
			Buy(2);
			Assert.True(Play.Until(() => Play.Count("op4214 buy item 2") == 1, 5), string.Join("\n", Play.Server.Lines));
		}
		finally { GoogleIAB.testPurchaseSucceeds = false; }
		Assert.True(Play.Until(() => Play.Shows("Bought 30000 points"), 3), Play.Screen());
		Assert.Equal(Start + 30000, Balance("buyer03"));
		Assert.Equal(Start + 30000, gamedata.LogInAccountMoney);
		Play.Frames(3);
		Assert.Contains(Engine.Draws, d => d.Kind == "Label" && d.Text == "" + (Start + 30000));
		Assert.False(Play.Shows("purchase fail"));
		Play.Frames(20);
		Assert.Equal(1, Play.Count("op4214"));
	}

	[Fact]
	public void AdButtonsOpenTheAdPageLinks()
	{
		Lobby("buyer04");
		Engine.OpenedUrls.Clear();
		Play.Click(722, 584);   // button 5: the banner, the page's first link
		Play.Click(405, 580);   // button 7: the page's last link
		Assert.Equal(new[] { Object.FindObjectOfType<map2gui>().advrenewstr[1], Object.FindObjectOfType<map2gui>().advrenewstr[11] }, Engine.OpenedUrls);
		Assert.EndsWith("/casino/index.html", Engine.OpenedUrls[0]);
		Assert.EndsWith("/casino/buy.html", Engine.OpenedUrls[1]);
	}

	// map3 through the lobby's first table.
	static void Map3(string account)
	{
		Lobby(account);
		Assert.True(Play.JoinTable(0, 1), Play.Screen());
		Play.Frames(5);
	}


	// MoneyTool's redeem form (map3 button 9): the code in its field, then its OK button.
	static void Redeem(string code)
	{
		Play.Click(100, 20);
		Play.Field(512, 370, code);
		Play.Click(521, 431);
	}

	[Fact]
	public void CodeConvertedThenRedeemedRestoresTheBalance()
	{
		Map3("buyer05");
		Play.Click(230, 20);   // button 10: convert 1000G into a code
		Assert.True(Play.Shows("確定要轉換1000G為兌換碼?"), Play.Screen());
		Play.Click(521, 431);
		Assert.True(Play.Until(() => Play.Shows("兌換碼:"), 5), Play.Screen());
		string code = Engine.Draws.First(d => (d.Text ?? "").StartsWith("兌換碼:")).Text.Substring(4);
		Assert.True(code.Length > 5, code);
		Assert.Equal(Start - 1000, Balance("buyer05"));
		Assert.Equal(Start - 1000, gamedata.LogInAccountMoney);
		Play.Frames(3);
		Assert.Equal("" + (Start - 1000), Play.Map3Money);
		Play.CloseMessage();

		Redeem(code);
		Assert.True(Play.Until(() => Play.Shows("兌換金額:1000"), 5), Play.Screen());
		Assert.Equal(Start, Balance("buyer05"));
		Assert.Equal(Start, gamedata.LogInAccountMoney);
		Play.Frames(3);
		Assert.Equal("" + Start, Play.Map3Money);
	}

	[Fact]
	public void ShortOrUsedCodesAreRefused()
	{
		Map3("buyer06");
		// Five characters or fewer: refused at once, no page asked.
		Redeem("abcde");
		Assert.True(Play.Until(() => Play.Shows("兑換碼錯誤"), 2), Play.Screen());
		Assert.Equal(0, Play.Count("doredemptioncode.php"));
		Assert.Equal(0, MoneyTool.setmoneygold);
		Play.CloseMessage();

		// A code redeemed once: the page refuses it the second time and the money stays.
		Play.Click(230, 20);
		Play.Click(521, 431);
		Assert.True(Play.Until(() => Play.Shows("兌換碼:"), 5), Play.Screen());
		string code = Engine.Draws.First(d => (d.Text ?? "").StartsWith("兌換碼:")).Text.Substring(4);
		Play.CloseMessage();
		Redeem(code);
		Assert.True(Play.Until(() => Play.Shows("兌換金額:1000"), 5), Play.Screen());
		Play.CloseMessage();
		Redeem(code);
		Assert.True(Play.Until(() => Play.Count("doredemptioncode.php") == 2 && MoneyTool.setmoneygold == 0, 5), Play.Screen());
		Play.Frames(5);
		Assert.False(Play.Shows("兌換金額"), Play.Screen());
		Assert.Equal(Start, Balance("buyer06"));
		Assert.Equal(Start, gamedata.LogInAccountMoney);
	}
}
