/*
 * Exercises the networking, image, file transfer and encryption calls in-process, turning
 * asynchronous work into plain assertions by stepping Player.Frame until a condition holds or 300
 * frames pass. A small HttpListener server on a free loopback port answers each web request
 * through a per-test function, so a test can check both what the client sent and how replies and
 * failures are reported. PostRequestAsync goes through a UnityBridge whose CallStatic is
 * registered as the Android class. Tests that need a SentManager create it and destroy it in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AndroidApp;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The calls the code offers to other code (job 15), run in-process on the engine stand-in's frame loop: requests
    /// through the Android app stand-in, and web calls against a small HTTP server on this machine.
    /// </summary>
    public class PublicCallsTests
    {
        /// <summary>Answers each request on 127.0.0.1 with what `answer` returns for it.</summary>
        sealed class WebServer : IDisposable
        {
            /// <summary>
            /// Owned by the server; closing it in Dispose is what ends the accept loop below.
            /// </summary>
            readonly HttpListener listener = new HttpListener();
            public readonly string Url;

            public WebServer(Func<HttpListenerRequest, byte[], (int status, byte[] body)> answer)
            {
                // Binding to port 0 lets the OS choose a free loopback port, which is read back
                // and released so HttpListener can claim it under its own prefix.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                // One background loop serves requests one at a time, in arrival order.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        HttpListenerContext c;
                        try
                        {
                            c = await listener.GetContextAsync();
                        }
                        catch (Exception)
                        {
                            // GetContextAsync throws once Dispose closes the listener, so this
                            // return is the loop's normal exit.
                            return;
                        }
                        // The whole request body is buffered before answer runs, so the callback
                        // sees raw bytes such as the multipart text of an upload.
                        MemoryStream body = new MemoryStream();
                        c.Request.InputStream.CopyTo(body);
                        (int status, byte[] reply) = answer(c.Request, body.ToArray());
                        c.Response.StatusCode = status;
                        c.Response.OutputStream.Write(reply, 0, reply.Length);
                        // Closing the response sends it and completes the request for the client.
                        c.Response.Close();
                    }
                });
            }

            public void Dispose() => listener.Close();
        }

        /// <summary>A PNG's signature and IHDR chunk: all the stand-in reads of an image.</summary>
        static byte[] Png(int width, int height)
        {
            // The eight PNG signature bytes are followed by the IHDR chunk length, 13, written as
            // four big-endian bytes.
            List<byte> b = new List<byte> { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13 };
            b.AddRange(Encoding.ASCII.GetBytes("IHDR"));
            // Big-endian, most significant byte first; each (byte) cast keeps the low eight bits,
            // so 132 becomes 0, 0, 0, 132.
            b.AddRange(new[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width });
            b.AddRange(new[] { (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height });
            // Only width and height matter to these tests; these bytes fill the rest of the chunk.
            b.AddRange(new byte[] { 8, 6, 0, 0, 0, 0, 0, 0, 0 });
            return b.ToArray();
        }

        /// <summary>
        /// Stops early once done holds; the final assert turns a condition that never comes true
        /// into a test failure instead of an endless wait.
        /// </summary>
        static void FramesUntil(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Player.Frame();
            }
            Assert.True(done());
        }

        /// <summary>
        /// After the frames complete the task, reading Result does not block; a faulted task
        /// rethrows here wrapped in AggregateException.
        /// </summary>
        static T Result<T>(Task<T> task)
        {
            FramesUntil(() => task.IsCompleted);
            return task.Result;
        }

        [Fact]
        public void PostRequestAsyncGivesTheServersReplyOrNull()
        {
            // Settings and bundles are read from beside the test binaries; registering CallStatic
            // under Constant.ANDROIDCLASS routes AndroidJavaClass calls into this app.
            UnityBridge app = new UnityBridge(Path.Combine(AppContext.BaseDirectory, "app-settings.json"),
                Path.Combine(AppContext.BaseDirectory, "bundles"), () => DateTime.Now, Player.UnitySendMessage, focus => { });
            AndroidJavaClass.Register(Constant.ANDROIDCLASS, app.CallStatic);
            // Destroyed in finally so later tests do not find a leftover SentManager.
            GameObject sent = new GameObject("SentManager");
            sent.AddComponent<SentManager>();
            try
            {
                // A second NetUtils destroys itself and leaves the live one in place.
                NetUtils live = NetUtils.Instance;
                new GameObject().AddComponent<NetUtils>();
                // One frame gives the duplicate its chance to run its start-up and remove itself.
                Player.Frame();
                Assert.Same(live, NetUtils.Instance);

                // The expected code 0 and count 2 are what the app answers for item "help" in mode
                // 1.
                NetMessageS2C<ItemInfoS2C> info = Result(NetUtils.Instance.PostRequestAsync<ItemInfoC2S, ItemInfoS2C>("game/item/info",
                    new ItemInfoC2S { mode = 1, item_name = "help" }));
                Assert.Equal(0, info.code);
                Assert.Equal(2, info.data.count);

                NetMessageS2C<GameInfoS2C> game = Result(NetUtils.Instance.PostRequestAsync<GameInfoS2C>("game/info"));
                // The single-type overload posts with no request body type.
                Assert.Equal(500, game.data.total_gold);

                // A business error (code other than 0) gives null.
                Assert.Null(Result(NetUtils.Instance.PostRequestAsync<GameInfoS2C>("game/no-such-route")));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(sent);
            }
        }

        [Fact]
        public void ImagesLoadByURLWithTheirSize()
        {
            using WebServer server = new WebServer((req, body) =>
                req.Url.AbsolutePath == "/avatar.png" ? (200, Png(132, 64)) : (404, new byte[0]));
            GameObject sent = new GameObject("SentManager");
            SentManager sentManager = sent.AddComponent<SentManager>();
            try
            {
                // The sprite's 132×64 size comes straight from the IHDR width and height the
                // server returns.
                Sprite sprite = Result(NetUtils.Instance.LoadImageByURLAsync(server.Url + "avatar.png"));
                Assert.Equal(132, sprite.texture.width);
                Assert.Equal(64, sprite.texture.height);
                // The 404 reply yields a null sprite rather than an exception.
                Assert.Null(Result(NetUtils.Instance.LoadImageByURLAsync(server.Url + "missing.png")));

                Sprite viaWWW = null;
                // The callback form is polled through FramesUntil because it reports on a later
                // frame.
                sentManager.LoadImageByURL(server.Url + "avatar.png", s => viaWWW = s);
                FramesUntil(() => viaWWW != null);
                Assert.Equal(132, viaWWW.texture.width);
                Assert.Equal(64, viaWWW.texture.height);

                // A failed load calls back with no image.
                bool called = false;
                // called only becomes true if the callback receives null; a sprite would leave it
                // false and FramesUntil would fail.
                sentManager.LoadImageByURL(server.Url + "missing.png", s => called = s == null);
                FramesUntil(() => called);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(sent);
            }
        }

        [Fact]
        public void UploadFileSendsTheFileAndItsParams()
        {
            // Written on the server's thread and read only after the client's reply has arrived.
            string received = null;
            using WebServer server = new WebServer((req, body) =>
            {
                // Any other path answers 500, which the error case below relies on.
                if (req.Url.AbsolutePath != "/upload")
                {
                    return (500, new byte[0]);
                }
                received = Encoding.UTF8.GetString(body);
                // Code 0 with count 7 deserialises into ItemInfoS2C's data.
                return (200, Encoding.UTF8.GetBytes("{\"code\":0,\"msg\":\"ok\",\"data\":{\"count\":7,\"price\":3}}"));
            });
            string file = Path.Combine(GameProcess.TempDir(), "map.json");
            File.WriteAllText(file, "{\"parts\":[]}");

            NetMessageS2C<ItemInfoS2C> reply = null;
            NetUtils.Instance.UploadFile<ItemInfoS2C>(server.Url + "upload", file, "mapData-1.json",
                new Dictionary<string, string> { ["level"] = "1" }, r => reply = r);
            FramesUntil(() => reply != null);
            Assert.Equal(7, reply.data.count);
            // The multipart filename is the third argument, not map.json, the name on disk.
            Assert.Contains("name=file; filename=mapData-1.json", received);
            Assert.Contains("{\"parts\":[]}", received);
            Assert.Contains("name=level", received);

            string error = null;
            // The success callback would reset reply to null; the 500 must go only to the error
            // callback, so reply keeps the first upload's value.
            NetUtils.Instance.UploadFile<ItemInfoS2C>(server.Url + "broken", file, "mapData-1.json", null, r => reply = null, e => error = e);
            FramesUntil(() => error != null);
            Assert.Contains("500", error);
            Assert.NotNull(reply);
        }

        [Fact]
        public void DownloadFileWritesTheBodyAndSendsParamsInTheQuery()
        {
            using WebServer server = new WebServer((req, body) =>
                req.Url.AbsolutePath == "/file" ? (200, Encoding.UTF8.GetBytes("got " + req.Url.Query)) : (404, new byte[0]));
            string file = Path.Combine(GameProcess.TempDir(), "down.txt");

            bool done = false;
            // Params are appended after the "?": "关 1&2" is UTF-8 percent-encoded as %E5%85%B3,
            // the space as %20 and "&" as %26.
            NetUtils.Instance.DownloadFile(server.Url + "file?", file,
                new Dictionary<string, string> { ["name"] = "关 1&2" }, () => done = true);
            FramesUntil(() => done);
            Assert.Equal("got ?name=%E5%85%B3%201%262", File.ReadAllText(file));

            string error = null;
            // A 404 must reach the error callback with its status and leave no file at the target
            // path.
            NetUtils.Instance.DownloadFile(server.Url + "missing", file + ".2", null, () => done = false, e => error = e);
            FramesUntil(() => error != null);
            Assert.Contains("404", error);
            Assert.False(File.Exists(file + ".2"));
        }

        [Fact]
        public void AESDecryptReversesAESEncrypt()
        {
            // Non-ASCII text makes the round trip cover multi-byte UTF-8.
            string plain = "{\"stage\":12,\"昵称\":\"拼图玩家\"}";
            string cipher = AESEncryption.AESEncrypt(plain);
            Assert.NotEqual(plain, cipher);
            // The Base64 text decodes to whole 16-byte AES blocks.
            Assert.Equal(0, Convert.FromBase64String(cipher).Length % 16);
            Assert.Equal(plain, AESEncryption.AESDecrypt(cipher));
            // Even an empty string must survive encryption and decryption.
            Assert.Equal("", AESEncryption.AESDecrypt(AESEncryption.AESEncrypt("")));
        }
    }
}
