using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// The game's frame codec (src/PlayerPacket.cs) against the server stand-in's, and the link's
// upkeep, the server's own messages, the back key.
public class ProtocolTests {
	[Fact]
	public void FramesRoundTripBetweenGameAndServer() {
		PlayerPacket game = new PlayerPacket();
		game.EncodeUInt8(1);
		game.EncodeUInt16(65000);
		game.EncodeUInt32(4000000000);
		game.EncodeUInt64(ulong.MaxValue - 1);
		game.EncodeString("帳號ab1");
		game.EncodeString("");
		byte[] sent = game.EncodeProtocol(1, 13).ToArray();
		Assert.Equal(new byte[] { 0x57 ^ 0x6F, 0x5B ^ 0x6F, (2 + 1 + 2 + 4 + 8 + 4 + 10 + 4) ^ 0x6F, 0x6F, 0x6F, 0x6F }, sent.Take(6));

		byte main, sub;
		byte[] body;
		Assert.True(Frame.Read(new MemoryStream(sent), out main, out sub, out body));
		PacketReader r = new PacketReader(body);
		Assert.Equal("1-13 1 65000 4000000000 18446744073709551614 帳號ab1  0",
			string.Join(" ", main + "-" + sub, r.U8(), r.U16(), r.U32(), r.U64(), r.Str(), r.Str(), r.Remaining));

		// Two frames cut at odd places reach their handlers whole and in order.
		byte[] frames = Frame.Encode(3, 1, new PacketWriter().U8(2).U64(123456789012).ToArray())
			.Concat(Frame.Encode(2, 7, new PacketWriter().Str("伺服器維護").U16(9).ToArray())).ToArray();
		string got = "";
		game.AddProtocolCallback(3, 1, () => got += game.DecodeUInt8() + ":" + game.DecodeUInt64() + ";");
		game.AddProtocolCallback(2, 7, () => got += game.DecodeString() + ":" + game.DecodeUInt16() + ":" + game.DecodeUInt8());
		MemoryStream received = new MemoryStream();
		foreach (int[] cut in new[] { new[] { 0, 3 }, new[] { 3, 17 }, new[] { 17, frames.Length } }) {
			byte[] chunk = frames.Skip(cut[0]).Take(cut[1] - cut[0]).ToArray();
			game.DecodeProtocol(received, chunk, chunk.Length);
		}
		game.HandleAllProtocals();
		Assert.Equal("2:123456789012;伺服器維護:9:0", got);
	}

	[Fact]
	public void ServerMessagesUpkeepAndBackKey() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			ConcurrentQueue<string> log = new ConcurrentQueue<string>();
			h.Game.Log = line => { log.Enqueue(line); Console.WriteLine(line); };
			Assert.True(h.StartLoggedIn());
			PlayerControl control = PlayerControl.CurrentControl;
			PlayerData data = control.PlayerData;

			// The heartbeat: C:1-8 answered by S:1-8, S:1-6 echoed.
			h.Game.Command("ping");
			Assert.True(Harness.Until(() => log.Any(l => l.Contains("C:1-6")) && control.HeartbeatState.IsGoodSignal, 5));

			// The clock runs on in whole seconds from S:1-5; S:3-1 values; S:2-9 and S:2-7 dialogs.
			DateTime clock = control.ServerTime;
			h.Game.Command("gold 1200");
			h.Game.Command("diamond 35");
			h.Game.Command("level 4 60");
			h.Game.Command("sign 3");
			h.Game.Command("msg 33");
			Assert.True(Taps.Answer(Taps.Text(33)));
			Assert.True(data.Gold == 1200 && data.Diamond == 35 && data.Lv == 4 && data.Exp == 60 && data.StaticSign.HasSign(3));
			h.Game.Command("text 今晚十點維護");
			Assert.True(Taps.Answer("今晚十點維護"));
			Harness.Until(() => false, 2);
			Assert.Equal(0, control.ServerTime.Millisecond);
			Assert.InRange((control.ServerTime - clock).TotalSeconds, 1, 10);

			// Two dialogs sent in the 0.3 s pause after one is pressed both come up, one after the other; a toast shown
			// again after its fade comes back unfaded.
			h.Game.Command("msg 33");
			Assert.True(Harness.Until(() => Taps.Shown() == Taps.Text(33), 10));
			Harness.Click(Taps.Button(1));
			Harness.Until(() => false, 0.1f);
			h.Game.Command("msg 35");
			h.Game.Command("msg 29");
			Harness.Until(() => false, 0.4f);
			Assert.True(Taps.Answer(Taps.Text(35)));
			Assert.True(Taps.Answer(Taps.Text(29)));
			for (int i = 0; i < 2; i++) {
				h.Game.Command("msg 9");
				Assert.True(Harness.Until(() => Taps.Shown() == Taps.Text(9), 5));
				Assert.Equal(1f, MessageDialog.UI.activeObject.GetComponent<Message_03>().ic_Context.canvasRendererAlpha);
				Assert.True(Harness.Until(() => Taps.Shown() == null, 5));
				Harness.Until(() => false, 0.35f);
			}

			// S:2-1 "full" after S:2-3 gave a second address: the game logs in there again by itself (no tour: sign 3).
			h.Game.Command("ip 127.0.0.1");
			h.Game.Command("kick full");
			Assert.True(Harness.Until(() => log.Count(l => l.Contains("S:1-4")) == 2 && Harness.Shown<MainUI>(), 20));
			Assert.Equal("127.0.0.1", Login.Instance.ServerIP2);
			Assert.False(Harness.Shown<DescriptionUI>());

			// The back key on the main menu asks to quit; "cancel" keeps playing.
			Input.PressKey(KeyCode.Escape);
			Assert.True(Harness.Until(() => Taps.Shown() == Taps.Text(1), 5));
			Harness.Click(Taps.Button(2));

			// The server goes away: the reconnect prompt, then the login screen.
			h.Game.Stop();
			Assert.True(Harness.Until(() => Taps.Shown() == Taps.Text(2), 10));
			Assert.True(Harness.Until(Harness.Shown<LoginUI>, 10));

			Input.PressKey(KeyCode.Escape);
			Assert.True(Harness.Until(() => Taps.Shown() == Taps.Text(1), 5));
			Harness.Click(Taps.Button(1));
			DateTime asked = DateTime.Now;
			Assert.False(Harness.Until(() => false, 10));
			Assert.InRange((DateTime.Now - asked).TotalSeconds, 1.5, 5);
		}
	}); }
}
