/*
 * Runs a small HTTP endpoint that accepts request bodies, deserializes them into a PipeRequest and
 * returns the text that PipeCommandHandler produces. Listen starts the listener and then awaits
 * each incoming context in turn, handling it before it accepts the next one. A busy flag guarded
 * by busyLock makes a second overlapping request get 429. Callers construct the server, await
 * Listen, and either cancel the token or call Stop to end it.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.Runtime.Serialization.Json;
using ZalriDor.VoiceMorph.PipeRemoting;

namespace A
{
    internal class RestServer
    {
        private readonly HttpListener listener;
        /// <summary>
        /// True only while HandleRequest is between acquiring and releasing it; read and written
        /// only under busyLock.
        /// </summary>
        private bool busy;
        private readonly string prefix;
        private readonly object busyLock = new object();

        public RestServer(string prefix)
        {
            this.prefix = prefix;
            listener = new HttpListener(); // Instantiate the listener
            try
            {
                // A rejected prefix is only logged, so the constructor still completes with no
                // prefix registered.
                listener.Prefixes.Add(this.prefix); // add the prefix that we want to listen to
            }
            catch (Exception e)
            {
                Console.WriteLine(KD.UN(64700), e.Message);
            }
            busy = false;
        }

        private static object syncRoot = new object();

        /// <summary>
        /// Throws when HttpListener is unsupported or Start fails; otherwise runs until the token
        /// is cancelled or the listener stops listening.
        /// </summary>
        public async Task Listen(CancellationToken token = new CancellationToken()) // check if listener is supported by current OS
        {
            if (!HttpListener.IsSupported)
            {
                throw new NotSupportedException(KD.UN(84502));
            }
            try
            {
                listener.Start(); // Start listener
            }
            catch (Exception e)
            {
                busy = false;
                Console.WriteLine(KD.UN(84597) + e.Message);
                // Start failures are logged and then passed on to the caller, so Listen never
                // enters the loop without a started listener.
                throw e;
            }
            Console.WriteLine(KD.UN(84630) + prefix);

            // Keep listening until token is cancelled
            try
            { 
                while (!token.IsCancellationRequested) // Wait for clients to come, break out of the loop if the token is cancelled 
                {
                    try
                    {
                        // Cancellation exceptions from this wait are swallowed below, and the
                        // while condition then ends the loop.
                        var context = await TaskHelper.WithCancellation(listener.GetContextAsync(), token); // 1: wait for any incoming connections
 
                        if (context != null)
                        {
                            Task task = HandleRequest(context);
                            // Awaiting here means only one request is handled at a time; the next
                            // GetContextAsync begins after the previous response is closed.
                            await task;
                        }
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(KD.UN(84699), ex.Message);
                        // Other errors are logged and the loop keeps accepting, unless the
                        // listener has stopped, for example after Stop.
                        if (!listener.IsListening)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(KD.UN(84742), ex.Message);
            }
            finally
            {
                // Stops the listener on every exit path; closing it is left to Stop.
                if (listener.IsListening)
                {
                    listener.Stop();
                }
            }
        }

        /// <summary>
        /// Stops and closes the listener and swallows any error; a closed HttpListener cannot be
        /// started again.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (listener != null && listener.IsListening)
                {
                    listener.Stop();                 
                }
                listener.Close();
            }
            catch
            {
            }
        }

        private async Task WriteTo(HttpListenerContext context, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = KD.UN(84481);
            // Length is the UTF-8 byte count, not the character count: "é" gives 2 bytes.
            context.Response.ContentLength64 = bytes.Length;
            await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
        }

        private async Task HandleRequest(HttpListenerContext context)
        {
            // The check and the set happen under one lock, so two handlers cannot both see busy as
            // false.
            lock (busyLock)
            {
                if (busy)
                {
                    // too late, sorry.
                    context.Response.StatusCode = 429;
                    context.Response.Close();
                    // This early return is outside the try, so the finally below does not clear
                    // busy, which still belongs to the running request.
                    return;
                }
                busy = true;
            }

            try
            {
                try
                {
                    // The null test comes first so Contains is never called on a null content
                    // type.
                    if (context.Request.HttpMethod != KD.UN(30755) || context.Request.ContentType == null || !context.Request.ContentType.Contains(KD.UN(84277)))
                    {
                        context.Response.StatusCode = 400;
                        await WriteTo(context, KD.UN(84310));
                        return;
                    }

                    using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                    {
                        string data = await reader.ReadToEndAsync();
                        try
                        {
                            // Failures in deserializing or in the command handler both produce a
                            // 400 with the exception message appended.
                            string response = PipeCommandHandler.HandleRequest(JsonHelper.Deserialize<PipeRequest>(data));
                            context.Response.StatusCode = 200;
                            await WriteTo(context, response);
                        }
                        catch (Exception jsonError)
                        {
                            context.Response.StatusCode = 400;
                            await WriteTo(context, KD.UN(84399) + jsonError.Message);
                        }
                    }
                }
                catch (Exception streamError)
                {
                    // Catches failures in reading the body or in writing either response above,
                    // and reports them as 500.
                    context.Response.StatusCode = 500;
                    await WriteTo(context, KD.UN(84428) + streamError.Message);
                }
            }
            finally
            {
                // Reached on every path after the flag was taken, so busy is always released and
                // the response closed.
                lock (busyLock)
                {
                    busy = false;
                }
                context.Response.Close();
            }
        }
    }
}
