/*
 * Stand-in for Simple MAPI (MAPI32.DLL), the Windows mail interface that the program's MapiMailer calls to
 * hand a message to the mail program. There is no mail program here: MAPISendMail receives the message and
 * writes it as a text file (To/Cc lines, Subject, attachments, a blank line, the body) into the outbox folder
 * named by the environment variable MAPI_OUTBOX (default: $TMPDIR or /tmp, then mapi-outbox), one file per
 * message, and answers SUCCESS_SUCCESS. Mono maps MAPI32.DLL to this library (VoiceChanger.exe.config).
 * Build: gcc -shared -fPIC -o libmapi32stub.so mapi32.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <sys/stat.h>

typedef struct { int reserved, recipClass; const char *name, *address; int eidSize; void *entryId; } RECIP;
typedef struct { int reserved, flags, position; const char *pathName, *fileName; void *fileType; } FILEDESC;
typedef struct {
	int reserved;
	const char *subject, *noteText, *messageType, *dateReceived, *conversationId;
	int flags;
	void *originator;
	int recipCount;
	RECIP *recips;
	int fileCount;
	FILEDESC *files;
} MESSAGE;

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2

static const char *text(const char *s) { return s ? s : ""; }

int MAPISendMail(void *session, void *uiParam, MESSAGE *message, int flags, int reserved)
{
	static int count;
	char folder[1024], path[1200];
	const char *outbox = getenv("MAPI_OUTBOX");
	const char *tmp = getenv("TMPDIR");
	if (!message)
		return MAPI_E_FAILURE;
	if (outbox && *outbox)
		snprintf(folder, sizeof folder, "%s", outbox);
	else
		snprintf(folder, sizeof folder, "%s/mapi-outbox", tmp && *tmp ? tmp : "/tmp");
	mkdir(folder, 0777);
	snprintf(path, sizeof path, "%s/mail-%ld-%d.txt", folder, (long)time(NULL), ++count);
	FILE *f = fopen(path, "w");
	if (!f)
		return MAPI_E_FAILURE;
	for (int i = 0; i < message->recipCount; i++)
		fprintf(f, "%s: %s <%s>\n", message->recips[i].recipClass == 2 ? "Cc" : message->recips[i].recipClass == 3 ? "Bcc" : "To",
			text(message->recips[i].name), text(message->recips[i].address));
	fprintf(f, "Subject: %s\n", text(message->subject));
	for (int i = 0; i < message->fileCount; i++)
		fprintf(f, "Attachment: %s (%s)\n", text(message->files[i].fileName), text(message->files[i].pathName));
	fprintf(f, "\n%s\n", text(message->noteText));
	fclose(f);
	return SUCCESS_SUCCESS;
}
