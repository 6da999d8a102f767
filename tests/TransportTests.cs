/*
 * Each test builds a packet as a sender would, then checks what a receiver can recover from its
 * raw bytes. A shared helper copies the sent bytes into a fresh packet. The tests cover three
 * cases: type, sequence number and body fields surviving the trip; the uid not being readable in
 * the bytes; and a corrupted length word yielding a null body.
 */
using Newtonsoft.Json.Linq;
using Xunit;

// The wire format every request and reply of every job goes through: CPacket framing with the
// Encryptor over BSON.
public class TransportTests
{
	static CPacket Received(CPacket sent)
	{
		var got = new CPacket();
		// Only the first Size bytes are copied, so the receiver sees exactly the framed packet.
		got.SetBuffer(sent.GetBuffer(), 0, sent.Size);
		return got;
	}

	[Fact]
	public void ARequestComesBackWithItsTypeSequenceAndFields()
	{
		var pack = new CPacket();
		pack.AddBsonPacket(new C2S_Login { uid = "device-1", os = "AOS", type = 4, country = 3 }, PacketType.Login);
		pack.SetSequenceNumber(7);

		CPacket got = Received(pack);
		Assert.Equal(PacketType.Login, got.getType());
		Assert.Equal(7, got._sequenceNumber);
		JObject body = got.GetBsonPacketCrypt<JObject>();
		Assert.Equal("device-1", (string)body["uid"]);
		Assert.Equal(4, (int)body["type"]);
	}

	[Fact]
	public void ThePayloadIsNotSentInTheClear()
	{
		var pack = new CPacket();
		pack.AddBsonPacket(new C2S_Login { uid = "visible-uid" }, PacketType.Login);
		string wire = System.Text.Encoding.UTF8.GetString(pack.GetBuffer(), 0, pack.Size);
		Assert.DoesNotContain("visible-uid", wire);
		Assert.EndsWith("login", wire);
	}

	[Fact]
	public void AnOverlongLengthWordGivesNoPayload()
	{
		var pack = new CPacket();
		pack.AddBsonPacket(new C2S_Login { uid = "x" }, PacketType.Login);
		// The clone keeps the corruption off the original packet's buffer.
		byte[] buf = (byte[])pack.GetBuffer().Clone();
		// Overwrites four bytes at offset 8 with a value whose top bit is set and whose rest,
		// 100000, far exceeds the packet size; decoding must then give null.
		System.BitConverter.GetBytes(0x80000000u | 100000u).CopyTo(buf, 8);
		var got = new CPacket();
		got.SetBuffer(buf, 0, pack.Size);
		Assert.Null(got.GetBsonPacketCrypt<JObject>());
	}
}
