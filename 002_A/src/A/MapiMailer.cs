/*
 * Sends mail through the Windows Simple MAPI function MAPISendMail, which with the Dialog flag
 * opens the mail client's compose window. Callers queue recipients and attachments with
 * AddRecipient and AddAttachment. Send then builds a MapiMessage, copies each queued item into an
 * unmanaged array with GetAttachmentBuffer and GetRecipientBuffer, and makes the call. It then
 * frees the arrays in Cleanup and empties the queues in Reset. Because every Send ends with Reset,
 * each message must be queued again from the start.
 */
using System;
using System.Collections;                   // for ArrayList
using System.Runtime.InteropServices;       // for Marshalling

namespace A
{
    public class MapiMailer
    {
        /// <summary>
        /// attachmentPaths and attachmentNames are parallel lists: entry i of each describes the
        /// same file.
        /// </summary>
        private ArrayList recipients = new ArrayList();
        private ArrayList attachmentPaths = new ArrayList();
        private ArrayList attachmentNames = new ArrayList();

        /// <summary>
        /// Flag values for Simple MAPI calls. Several repeat (LogonUI, LogoffShared and Unread are
        /// all 1), so a value only has meaning for the call it is passed to. Send passes only
        /// Dialog.
        /// </summary>
        public const int LogonUI =  0x00000001;
        public const int NewSession  = 0x00000002;
        public const int ForceDownload   = 0x00001000;
        public const int LogoffShared   = 0x00000001;
        public const int LogoffUI   = 0x00000002;
        public const int Dialog = 0x00000008;
        public const int UnreadOnly  = 0x00000020;
        public const int GuaranteeFifo   = 0x00000100;
        public const int EnvelopeOnly  = 0x00000040;
        public const int Peek  = 0x00000080;
        public const int BodyAsFile  = 0x00000200;
        public const int SuppressAttach   = 0x00000800;
        public const int AbNoModify  = 0x00000400;
        public const int Ole            = 0x0001;
        public const int OleStatic   = 0x0002;
        public const int Unread  = 0x00000001;
        public const int ReceiptRequested  = 0x00000002;
        public const int Sent  = 0x00000004;

        /// <summary>
        /// Recipient class codes written into MapiRecipDesc.RecipientClass; AddRecipient uses only
        /// RecipTo and RecipCc.
        /// </summary>
        private const int RecipOrig = 0;
        private const int RecipTo = 1;
        private const int RecipCc = 2;
        private const int RecipBcc = 3;

        private MapiMessage message;
        private int lastResult;

        /// <summary>
        /// Result code returned by the most recent Send; 0 means success.
        /// </summary>
        public int LastResult
        {
            get { return lastResult; }
        }

        /// <summary>
        /// MapiMessage is a class with sequential layout, so the marshaler passes a pointer to a
        /// native copy of its fields. Under the default character set its string fields cross as
        /// ANSI strings.
        /// </summary>
        [DllImport("MAPI32.DLL", EntryPoint = "MAPISendMail")]
        static extern int MapiSendMail(
            IntPtr lhSession,
            IntPtr ulUIParam,
            MapiMessage lpMessage,
            int flFlags,
            int ulReserved);

        // Constructor
        public MapiMailer()
        {
        }

        /// <summary>
        /// Adds File to be attached
        /// </summary>
        /// <param name="pathName">Path/Name</param>
        /// <param name="fileName">File Name</param>
        public void AddAttachment(string pathName, string fileName)
        {
            // Both lists grow together so their indices stay aligned.
            attachmentPaths.Add(pathName);
            attachmentNames.Add(fileName);
        }

        /// <summary>
        /// Get list of files to be attached (as path/name)
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAttachments()
        {
            // Returns the internal list itself, so the caller sees later additions and the
            // clearing done by Reset.
            return attachmentPaths;
        }

        /// <summary>
        /// Adds a Recipient to the list
        /// </summary>
        /// <param name="name">Contact Name</param>
        /// <param name="address">Email Address</param>
        /// <param name="carbonCopy">carbon copy (CC) when true, 
        /// otherwise primary (TO)</param>
        public void AddRecipient(string name, string address, bool carbonCopy)
        {
            MapiRecipDesc recipient = new MapiRecipDesc();

            // Only To or CC can be chosen here; EIDSize and EntryID stay zero.
            if (carbonCopy == true)
            {
                recipient.RecipientClass = RecipCc;
            }
            else
            {
                recipient.RecipientClass = RecipTo;
            }

            recipient.Name = name;
            recipient.Address = address;

            // Add recipient to list
            recipients.Add(recipient);
        }

        /// <summary>
        /// Passing the Dialog flag opens the client's compose window prefilled, rather than sending
        /// silently. The return code can be read from LastResult afterwards.
        /// </summary>
        public void Send(string subject, string body)
        {
			// Create message object structure
            message = new MapiMessage();
            message.Subject = subject;
            message.NoteText = body;

            // The counts go straight into the message fields through out parameters, so Cleanup
            // later reads the same counts that sized the buffers.
            message.Files = this.GetAttachmentBuffer(out message.FileCount);
            message.Recipients = this.GetRecipientBuffer(out message.RecipientCount);
            // A zero session handle and zero parent window are passed. The unmanaged buffers must
            // stay allocated until this call returns, which is why they are freed only afterwards.
            lastResult = MapiSendMail(IntPtr.Zero, IntPtr.Zero, message, Dialog, 0);

            // Cleanup reads message, so it must run before Reset sets message to null.
            Cleanup();

            // Dispose of resources
            Reset();
        }

        private IntPtr GetAttachmentBuffer(out int count) 
        {
            count = 0;
            if (attachmentPaths == null) 
                return IntPtr.Zero;

            // No attachments, or more than 100, yields a null pointer and a count of 0, so the
            // message carries no files; with 101 queued files none is attached.
            if ((attachmentPaths.Count <= 0) || (attachmentPaths.Count > 100))
                return IntPtr.Zero;

            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr intPtr = Marshal.AllocHGlobal(attachmentPaths.Count * size);

            MapiFileDesc fileDesc = new MapiFileDesc();
            // A Position of -1 tells MAPI not to place the attachment at a character position in
            // the body.
            fileDesc.Position = -1;
            long ptr = (long)intPtr;

            for (int i = 0; i < attachmentPaths.Count; i++) 
            {
                string path = attachmentPaths[i] as string;

                fileDesc.FileName = attachmentNames[i] as string;
                fileDesc.PathName = path;

                // One descriptor object is reused, and each StructureToPtr copies its current
                // fields, with newly allocated native strings, into slot i. Example: three files
                // with descriptor size S fill offsets 0, S and 2S of a 3*S buffer. fDeleteOld is
                // false because the slots hold uninitialized memory from AllocHGlobal.
                Marshal.StructureToPtr(fileDesc, new IntPtr(ptr), false);
                ptr += size;
            }

            count = attachmentPaths.Count;
            return intPtr;

        }
        private IntPtr GetRecipientBuffer(out int count) 
        {
            count = 0;

            // No upper limit applies here; zero recipients gives a null pointer and a count of 0.
            if (recipients.Count == 0)
                return IntPtr.Zero;

            int size = Marshal.SizeOf(typeof(MapiRecipDesc));
            IntPtr intPtr = Marshal.AllocHGlobal(recipients.Count * size);

            long ptr = (long)intPtr;
            for (int i = 0; i < recipients.Count; i++) 
            {
                Marshal.StructureToPtr(recipients[i] as MapiRecipDesc, new IntPtr(ptr), false);
                ptr += size;
            }

            count = recipients.Count;
            return intPtr;

        }

        /// <summary>
        /// For each array, DestroyStructure first frees the native strings that StructureToPtr
        /// allocated in every slot, then FreeHGlobal releases the array itself. Freeing only the
        /// array would leave those strings allocated.
        /// </summary>
        private void Cleanup() 
        {
            if (message.Files != IntPtr.Zero) 
            {
                Type type = typeof(MapiFileDesc);
                int size = Marshal.SizeOf(type);
                long ptr = (long)message.Files;

                for (int i = 0; i < message.FileCount; i++) 
                {
                    Marshal.DestroyStructure(new IntPtr(ptr), type);
                    ptr += size;
                }

                Marshal.FreeHGlobal(message.Files);
            }

            if (message.Recipients != IntPtr.Zero) 
            {
                Type t = typeof(MapiRecipDesc);
                int size = Marshal.SizeOf(t);
                long ptr = (long)message.Recipients;

                for (int i = 0; i < message.RecipientCount; i++) 
                {
                    Marshal.DestroyStructure(new IntPtr(ptr), t);
                    ptr += size;
                }

                Marshal.FreeHGlobal(message.Recipients);
            }
        }

        /// <summary>
        /// Public, so a caller can also discard queued recipients and attachments without sending.
        /// </summary>
        public void Reset() 
        {
            recipients.Clear();
            attachmentPaths.Clear();
            attachmentNames.Clear();
            message = null;
        }

        /// <summary>
        /// Field order and types follow the native MAPI message structure. Sequential layout keeps
        /// declaration order in memory, so reordering fields would break the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class MapiMessage 
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationID;
            public int Flags;
            public IntPtr Originator = IntPtr.Zero;

            public int RecipientCount;
            public IntPtr Recipients = IntPtr.Zero;
            public int FileCount;
            public IntPtr Files = IntPtr.Zero;
        }

        /// <summary>
        /// Native layout of one attachment entry; FileType stays zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class MapiFileDesc 
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType = IntPtr.Zero;
        }

        /// <summary>
        /// Native layout of one recipient entry; AddRecipient builds the instances and
        /// GetRecipientBuffer copies them into the recipient array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MapiRecipDesc 
        {
            public int Reserved;
            public int RecipientClass;

            public string Name;
            public string Address;
            public int EIDSize;
            public IntPtr EntryID;
        }

    }
}
