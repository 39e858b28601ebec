/*
 * Runs a named-pipe listener on a background thread that serves one client at a time: each pass
 * builds a pipe everyone may read and write, waits for a connection, reads one string request,
 * answers it through PipeCommandHandler and closes the pipe. Start must come before Stop; Stop
 * sets a static flag and then connects to the pipe itself so a blocked WaitForConnection returns
 * and the loop sees the flag.
 */
namespace A {
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading.Tasks;
    using ZalriDor.VoiceMorph.PipeRemoting;
    
    public class PipeServer {
        
        private System.Threading.Thread listenerThread;

        private string pipeName;

        /// <summary>
        /// Static, so Stop on one instance also ends the loop of any other instance.
        /// </summary>
        private static bool stopRequested;

        private int maxInstances = 1;

        public PipeServer() {
        }

        private static object syncRoot = new object();

        /// <summary>
        /// The result does not report whether the pipe itself can be created; pipe errors surface
        /// only inside ListenLoop.
        /// </summary>
        public bool Start(string pipeName) {
            bool started = false;
            stopRequested = false;
            this.pipeName = pipeName;
            Console.WriteLine(KD.UN(64755));
            this.listenerThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(this.ListenLoop));
            if ((this.listenerThread != null)) {
                this.listenerThread.Start();
                started = true;
            }
            return started;
        }
        
        public void Stop() {
            stopRequested = true;
            if ((this.listenerThread != null)) {
                // This throwaway client connection is what unblocks WaitForConnection; a 10-second
                // timeout is swallowed so Stop still returns.
                using (NamedPipeClientStream client = new NamedPipeClientStream(KD.UN(986), this.pipeName, PipeDirection.InOut, PipeOptions.None)) {
                    try {
                        client.Connect(10000);
                    }
                    catch (TimeoutException) {
                    }
                }
                this.listenerThread = null;
            }
        }
        
        private void ListenLoop(object state) {
            while ((stopRequested == false)) {
                // Any failure in one pass, including building the pipe, is swallowed and the loop
                // starts again with a new pipe.
                try 
                {
                    var accessSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    NTAccount accessAccount = (NTAccount)accessSid.Translate(typeof(NTAccount));
                    // Grants read and write to the world group by its translated account name; the
                    // current user gets full control below.
                    PipeAccessRule ar = new PipeAccessRule(accessAccount.ToString(), PipeAccessRights.ReadWrite, AccessControlType.Allow);
                    PipeSecurity ps = new PipeSecurity();
                    ps.AddAccessRule(ar);
                    SecurityIdentifier ownerSid = WindowsIdentity.GetCurrent().User;
                    if ((ownerSid != null)) {
                        ps.AddAccessRule(new PipeAccessRule(ownerSid, PipeAccessRights.FullControl, AccessControlType.Allow));
                    }
                    // With maxInstances at 1 only one pipe of this name exists, so a fresh one is
                    // built for each connection after the last is closed.
                    var pipeServer = new NamedPipeServerStream(this.pipeName, PipeDirection.InOut, this.maxInstances, PipeTransmissionMode.Message, PipeOptions.None, 0, 0, ps);
                    try {
                        pipeServer.WaitForConnection();
                    }
                    catch {
                        pipeServer.Close();
                        throw;
                    }
                    lock (syncRoot) {
                        // Stop's wake-up connection arrives with the flag already set, so it is
                        // closed without being handled.
                        if ((stopRequested == false)) {
                            Console.WriteLine(KD.UN(64816));
                            // The handler gets 10 seconds; if it runs longer the wait gives up and
                            // the pipe is closed while the task may still run.
                            if (Task.Run(() => this.HandleConnection(pipeServer)).Wait(10000)){
                            }
                        }
                        pipeServer.Close();
                    }
                }
                catch {
                }
            }
        }
        
        public void HandleConnection(NamedPipeServerStream pipe) {
            try 
            {
                StreamString reader = new StreamString(pipe);
                string response = string.Empty;
                string request = reader.ReadString();
                // An empty request is not dispatched; an empty response is written back.
                if ((request.Length > 0)) {
                    response = PipeCommandHandler.HandleRequest(JsonHelper.Deserialize<PipeRequest>(request));
                }
                int id = reader.WriteString(response);
            }
            catch (IOException x) {
                Console.WriteLine(KD.UN(64853), x.Message);
            }
            catch {
            }
        }
    }
}
