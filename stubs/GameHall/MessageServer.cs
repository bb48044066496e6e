// Stand-in for the message server that hands the game its promotion message (DYMsgDownload): the Check
// request (the game server's xor/hex scheme with key 1682; a PropertyList of Cmd, GameID, LanID) is answered with
// Status, Version, FileName and Command from this stand-in's settings, and the picture is served under
// /message/data/<FileName> (a blank PNG made here). Served by WebStandIn (GameServer.cs).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameHall;

public class MessageServer
{
	public const string Host = "msgserver.example";
	const int Key = 1682;
	// The answer to Check; a test may change them between runs.
	public string Status, Version, FileName, Command;

	public MessageServer(string status, string version, string fileName, string command)
	{
		Status = status; Version = version; FileName = fileName; Command = command;
	}

	// The body for a path of this host, or null (404).
	public byte[] Answer(string path, string data, out string type)
	{
		type = "text/plain";
		if (path == "/message/data/" + FileName) { type = "image/png"; return BlankPng(1280, 720); }
		if (path != "/message/Manager.aspx") return null;
		var q = WebStandIn.Properties(WebStandIn.Decrypt(Key, data));
		string answer = q.GetValueOrDefault("CMD") != "Check" ? "Status=0"
			: "Status=" + Status + "\nVersion=" + Version + "\nFileName=" + FileName + "\nCommand=" + Command;
		Console.WriteLine("message server: " + q.GetValueOrDefault("CMD") + " game " + q.GetValueOrDefault("GAMEID") + " -> " + answer.Replace('\n', ' '));
		return Encoding.ASCII.GetBytes(WebStandIn.Encrypt(Key, answer));
	}

	// A white RGB picture: signature, IHDR, IDAT (zlib rows, filter 0), IEND.
	static byte[] BlankPng(int w, int h)
	{
		var raw = new byte[(w * 3 + 1) * h];
		for (int i = 0; i < raw.Length; i++) raw[i] = (byte)(i % (w * 3 + 1) == 0 ? 0 : 255);
		var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal)) zs.Write(raw);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		var ihdr = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
		BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
		ihdr[8] = 8; ihdr[9] = 2; // 8 bits, RGB
		Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream s, string type, byte[] data)
	{
		var b = new byte[data.Length + 12];
		BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
		Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
		data.CopyTo(b, 8);
		uint c = 0xFFFFFFFF;
		for (int i = 4; i < b.Length - 4; i++)
		{
			c ^= b[i];
			for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (0 - (c & 1)));
		}
		BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~c);
		s.Write(b);
	}
}
