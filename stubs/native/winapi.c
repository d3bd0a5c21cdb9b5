/*
 * Stands in for the Windows DLLs that the code calls through DllImport: user32, kernel32, advapi32,
 * gdi32, shell32, winmm and version. Built into libwinapi.so by stubs/Stubs.csproj; each assembly's
 * <Assembly>.dll.config maps the DLL names to it. Each function has the signature of its DllImport
 * (C# int/bool are int here, uint is unsigned, IntPtr is a pointer, strings are UTF-8 as Mono passes them).
 *
 * The mixer is one device with a speaker line holding a volume and a mute control, whose values are kept
 * here; drives and free space come from the file system; special folders lie under $HOME; PostMessage queues
 * the message for its window through Mono's WinForms; other calls on windows, the display, privileges or
 * shutdown succeed and change nothing; files carry no version information.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <mntent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/statvfs.h>

#define TRUE 1
#define FALSE 0

/* ---------------------------------------------------------------- winmm: the mixer */

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOTSUPPORTED 8
#define MMSYSERR_INVALFLAG 10
#define MMSYSERR_INVALPARAM 11
#define MIXERR_INVALLINE 1024
#define MIXERR_INVALCONTROL 1025

#define MIXER_GETLINEINFOF_DESTINATION 0
#define MIXER_GETLINEINFOF_LINEID 2
#define MIXER_GETLINEINFOF_COMPONENTTYPE 3
#define MIXER_GETLINECONTROLSF_ONEBYID 1
#define MIXER_GETLINECONTROLSF_ONEBYTYPE 2
#define MIXER_CONTROLDETAILSF_VALUE 0
#define MIXER_QUERYMASK 0xF

#define MIXERLINE_COMPONENTTYPE_DST_SPEAKERS 4
#define MIXERCONTROL_CONTROLTYPE_VOLUME 0x50030001
#define MIXERCONTROL_CONTROLTYPE_MUTE 0x20010002

#define MIXER_HANDLE 0x4d58	/* the one open device's handle; device id 0 is taken as well */
#define SPEAKER_LINE_ID 1

typedef struct {
	int wMid, wPid, vDriverVersion;
	char szPname[32];
	int fdwSupport, cDestinations;
} MIXERCAPS;

typedef struct {
	int cbStruct, dwControlID, dwControlType, fdwControl, cMultipleItems;
	char szShortName[16];
	char szName[64];
	int lMinimum, lMaximum;
	unsigned reserved;
} MIXERCONTROL;

typedef struct {
	int cbStruct, dwControlID, cChannels, item, cbDetails;
	void *paDetails;
} MIXERCONTROLDETAILS;

typedef struct {
	int cbStruct, dwDestination, dwSource, dwLineID, fdwLine, dwUser, dwComponentType, cChannels,
		cConnections, cControls;
	char szShortName[16];
	char szName[64];
	int dwType, dwDeviceID, wMid, wPid, vDriverVersion;
	char szPname[32];
} MIXERLINE;

typedef struct {
	int cbStruct, dwLineID, dwControl, cControls, cbmxctrl;
	void *pamxctrl;
} MIXERLINECONTROLS;

/* The speaker line's controls: id, type, range and the value last set. */
static struct { int id, type, min, max, value; const char *name; } m_controls[] = {
	{ 1, MIXERCONTROL_CONTROLTYPE_VOLUME, 0, 0xFFFF, 0xFFFF, "Volume" },
	{ 2, MIXERCONTROL_CONTROLTYPE_MUTE, 0, 1, 0, "Mute" },
};
#define CONTROL_COUNT ((int)(sizeof(m_controls) / sizeof(m_controls[0])))

static int valid_mixer(int hmxobj)
{
	return hmxobj == MIXER_HANDLE || hmxobj == 0;
}

static int find_control(int byType, int key)
{
	for (int i = 0; i < CONTROL_COUNT; i++)
		if ((byType ? m_controls[i].type : m_controls[i].id) == key)
			return i;
	return -1;
}

int mixerGetNumDevs(void)
{
	return 1;
}

int mixerOpen(int *phmx, int uMxId, void *dwCallback, int dwInstance, int fdwOpen)
{
	if (uMxId != 0)
		return MMSYSERR_BADDEVICEID;
	*phmx = MIXER_HANDLE;
	return MMSYSERR_NOERROR;
}

int mixerClose(int hmx)
{
	return hmx == MIXER_HANDLE ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

int mixerGetDevCapsA(int uMxId, MIXERCAPS pmxcaps, int cbmxcaps)
{
	/* The structure comes by value, so nothing written here would reach the caller. */
	return uMxId == 0 ? MMSYSERR_NOERROR : MMSYSERR_BADDEVICEID;
}

int mixerGetID(int hmxobj, int pumxID, int fdwId)
{
	/* pumxID comes as a number, not as a place to write the id to. */
	return valid_mixer(hmxobj) ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

int mixerMessage(int hmx, int uMsg, int dwParam1, int dwParam2)
{
	return valid_mixer(hmx) ? MMSYSERR_NOTSUPPORTED : MMSYSERR_INVALHANDLE;
}

int mixerGetLineInfoA(int hmxobj, MIXERLINE *pmxl, int fdwInfo)
{
	if (!valid_mixer(hmxobj))
		return MMSYSERR_INVALHANDLE;
	if (pmxl == NULL || pmxl->cbStruct < (int)sizeof(MIXERLINE))
		return MMSYSERR_INVALPARAM;
	switch (fdwInfo & MIXER_QUERYMASK) {
	case MIXER_GETLINEINFOF_DESTINATION:
		if (pmxl->dwDestination != 0)
			return MMSYSERR_INVALPARAM;
		break;
	case MIXER_GETLINEINFOF_LINEID:
		if (pmxl->dwLineID != SPEAKER_LINE_ID)
			return MIXERR_INVALLINE;
		break;
	case MIXER_GETLINEINFOF_COMPONENTTYPE:
		if (pmxl->dwComponentType != MIXERLINE_COMPONENTTYPE_DST_SPEAKERS)
			return MIXERR_INVALLINE;
		break;
	default:
		return MMSYSERR_INVALFLAG;
	}
	memset(pmxl, 0, sizeof(MIXERLINE));
	pmxl->cbStruct = sizeof(MIXERLINE);
	pmxl->dwLineID = SPEAKER_LINE_ID;
	pmxl->fdwLine = 1;	/* active */
	pmxl->dwComponentType = MIXERLINE_COMPONENTTYPE_DST_SPEAKERS;
	pmxl->cChannels = 2;
	pmxl->cControls = CONTROL_COUNT;
	strcpy(pmxl->szShortName, "Speakers");
	strcpy(pmxl->szName, "Speakers");
	pmxl->dwType = 1;	/* wave out */
	strcpy(pmxl->szPname, "Mixer");
	return MMSYSERR_NOERROR;
}

int mixerGetLineControlsA(int hmxobj, MIXERLINECONTROLS *pmxlc, int fdwControls)
{
	int i;

	if (!valid_mixer(hmxobj))
		return MMSYSERR_INVALHANDLE;
	if (pmxlc == NULL || pmxlc->pamxctrl == NULL || pmxlc->cbmxctrl < (int)sizeof(MIXERCONTROL))
		return MMSYSERR_INVALPARAM;
	switch (fdwControls & MIXER_QUERYMASK) {
	case MIXER_GETLINECONTROLSF_ONEBYID:
		i = find_control(FALSE, pmxlc->dwControl);
		break;
	case MIXER_GETLINECONTROLSF_ONEBYTYPE:
		if (pmxlc->dwLineID != SPEAKER_LINE_ID)
			return MIXERR_INVALLINE;
		i = find_control(TRUE, pmxlc->dwControl);
		break;
	default:
		return MMSYSERR_INVALFLAG;
	}
	if (i < 0)
		return MIXERR_INVALCONTROL;

	MIXERCONTROL *c = pmxlc->pamxctrl;
	memset(c, 0, sizeof(MIXERCONTROL));
	c->cbStruct = sizeof(MIXERCONTROL);
	c->dwControlID = m_controls[i].id;
	c->dwControlType = m_controls[i].type;
	c->fdwControl = 1;	/* uniform: one value for both channels */
	strcpy(c->szShortName, m_controls[i].name);
	strcpy(c->szName, m_controls[i].name);
	c->lMinimum = m_controls[i].min;
	c->lMaximum = m_controls[i].max;
	pmxlc->dwLineID = SPEAKER_LINE_ID;
	return MMSYSERR_NOERROR;
}

/* Finds the control whose value a get or set of details reads or writes; returns the error of a bad call. */
static int details_control(int hmxobj, MIXERCONTROLDETAILS *pmxcd, int fdwDetails, int *index)
{
	if (!valid_mixer(hmxobj))
		return MMSYSERR_INVALHANDLE;
	if ((fdwDetails & MIXER_QUERYMASK) != MIXER_CONTROLDETAILSF_VALUE)
		return MMSYSERR_NOTSUPPORTED;
	if (pmxcd == NULL || pmxcd->paDetails == NULL || pmxcd->cbDetails < (int)sizeof(int))
		return MMSYSERR_INVALPARAM;
	*index = find_control(FALSE, pmxcd->dwControlID);
	return *index < 0 ? MIXERR_INVALCONTROL : MMSYSERR_NOERROR;
}

int mixerGetControlDetailsA(int hmxobj, MIXERCONTROLDETAILS *pmxcd, int fdwDetails)
{
	int i, error = details_control(hmxobj, pmxcd, fdwDetails, &i);
	if (error != MMSYSERR_NOERROR)
		return error;
	for (int ch = 0; ch < (pmxcd->cChannels > 1 ? pmxcd->cChannels : 1); ch++)
		((int *)pmxcd->paDetails)[ch] = m_controls[i].value;
	return MMSYSERR_NOERROR;
}

int mixerSetControlDetails(int hmxobj, MIXERCONTROLDETAILS *pmxcd, int fdwDetails)
{
	int i, error = details_control(hmxobj, pmxcd, fdwDetails, &i);
	if (error != MMSYSERR_NOERROR)
		return error;
	int value = *(int *)pmxcd->paDetails;
	if (value < m_controls[i].min || value > m_controls[i].max)
		return MMSYSERR_INVALPARAM;
	m_controls[i].value = value;
	return MMSYSERR_NOERROR;
}

/* ---------------------------------------------------------------- kernel32 */

#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_FIXED 3

static unsigned m_errorMode = 0;

static int is_folder(const char *path, struct stat *st)
{
	return stat(path ? path : ".", st) == 0 && S_ISDIR(st->st_mode);
}

unsigned GetDriveType(const char *rootPath)
{
	struct stat st;
	return is_folder(rootPath, &st) ? DRIVE_FIXED : DRIVE_NO_ROOT_DIR;
}

unsigned SetErrorMode(unsigned uMode)
{
	unsigned old = m_errorMode;
	m_errorMode = uMode;
	return old;
}

int GetVolumeInformation(const char *rootPath, char *volumeName, int *nameSize, int *volumeSerialNumber,
	int *maximumComponentLength, int *fileSystemFlags, char *fileSystemName, int fileSystemNameSize)
{
	struct stat st, mst;
	struct statvfs vfs;
	struct mntent *m;
	FILE *mounts;

	if (!is_folder(rootPath, &st) || statvfs(rootPath ? rootPath : ".", &vfs) != 0)
		return FALSE;
	/* Volumes carry no label here. */
	if (volumeName != NULL && *nameSize > 0)
		volumeName[0] = '\0';
	*volumeSerialNumber = (int)vfs.f_fsid;
	*maximumComponentLength = (int)vfs.f_namemax;
	*fileSystemFlags = 3;	/* case-sensitive search, case-preserved names */
	if (fileSystemName != NULL && fileSystemNameSize > 0) {
		/* The file system type of the last mount on the folder's device. */
		fileSystemName[0] = '\0';
		if ((mounts = setmntent("/proc/self/mounts", "r")) != NULL) {
			while ((m = getmntent(mounts)) != NULL)
				if (stat(m->mnt_dir, &mst) == 0 && mst.st_dev == st.st_dev)
					snprintf(fileSystemName, fileSystemNameSize, "%s", m->mnt_type);
			endmntent(mounts);
		}
	}
	return TRUE;
}

int GetDiskFreeSpaceEx(const char *lpDirectoryName, unsigned long long *lpFreeBytesAvailableToCaller,
	unsigned long long *lpTotalNumberOfBytes, unsigned long long *lpTotalNumberOfFreeBytes)
{
	struct statvfs vfs;
	int ok = statvfs(lpDirectoryName ? lpDirectoryName : ".", &vfs) == 0;

	*lpFreeBytesAvailableToCaller = ok ? (unsigned long long)vfs.f_bavail * vfs.f_frsize : 0;
	*lpTotalNumberOfBytes = ok ? (unsigned long long)vfs.f_blocks * vfs.f_frsize : 0;
	*lpTotalNumberOfFreeBytes = ok ? (unsigned long long)vfs.f_bfree * vfs.f_frsize : 0;
	return ok;
}

void *GetCurrentProcess(void)
{
	return (void *)-1;	/* the pseudo handle that stands for the calling process */
}

void *LoadLibrary(const char *lpLibFileName)
{
	return dlopen(lpLibFileName, RTLD_NOW);
}

int FreeLibrary(void *hLibModule)
{
	return hLibModule != NULL && dlclose(hLibModule) == 0;
}

void *GetProcAddress(void *hModule, const char *lpProcName)
{
	return hModule != NULL ? dlsym(hModule, lpProcName) : NULL;
}

/* ---------------------------------------------------------------- advapi32: privileges succeed, change nothing */

#pragma pack(push, 1)
typedef struct {
	int Count;
	long long Luid;
	int Attr;
} TokPriv1Luid;
#pragma pack(pop)

int OpenProcessToken(void *h, int acc, void **phtok)
{
	*phtok = h;
	return TRUE;
}

int LookupPrivilegeValue(const char *host, const char *name, long long *pluid)
{
	*pluid = 0;
	return TRUE;
}

int AdjustTokenPrivileges(void *htok, int disall, TokPriv1Luid *newst, int len, void *prev, void *relen)
{
	return TRUE;
}

/* ---------------------------------------------------------------- user32: windows and the display, unchanged */

typedef struct DEVMODE DEVMODE;	/* read by nobody here */

unsigned RegisterWindowMessage(const char *message)
{
	/* The same string always gives the same number in the range of registered messages. */
	unsigned h = 5381;
	for (const char *p = message; p && *p; p++)
		h = h * 33 + (unsigned char)*p;
	return 0xC000 + h % 0x4000;
}

int FlashWindow(void *hwnd, int bInvert)
{
	return FALSE;
}

int GetSystemMetrics(int nIndex)
{
	return 0;	/* no metric is known; SM_REMOTESESSION: not a remote session */
}

int ChangeDisplaySettings(DEVMODE *lpDevMode, int dwFlags)
{
	return 0;	/* DISP_CHANGE_SUCCESSFUL */
}

/* PostMessage queues the message for its window in Mono's WinForms (the internal
 * System.Windows.Forms.XplatUI.PostMessage), which later hands it to that window's WndProc on the window's
 * thread. It is called through Mono's embedding API, which the running mono exports, in the caller's domain. */
static void *(*mono_image_loaded_p)(const char *name);
static void *(*mono_class_from_name_p)(void *image, const char *name_space, const char *name);
static void *(*mono_class_get_method_from_name_p)(void *klass, const char *name, int param_count);
static void *(*mono_runtime_invoke_p)(void *method, void *obj, void **params, void **exc);
static void *(*mono_object_unbox_p)(void *obj);

int PostMessage(void *hWnd, unsigned msg, unsigned wParam, unsigned lParam)
{
	static void *post;
	int message = msg;
	void *wparam = (void *)(unsigned long)wParam, *lparam = (void *)(unsigned long)lParam;
	void *args[] = { &hWnd, &message, &wparam, &lparam };
	void *exc = NULL, *ret, *image;

	if (post == NULL) {
		mono_image_loaded_p = dlsym(RTLD_DEFAULT, "mono_image_loaded");
		mono_class_from_name_p = dlsym(RTLD_DEFAULT, "mono_class_from_name");
		mono_class_get_method_from_name_p = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
		mono_runtime_invoke_p = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
		mono_object_unbox_p = dlsym(RTLD_DEFAULT, "mono_object_unbox");
		image = mono_image_loaded_p == NULL ? NULL : mono_image_loaded_p("System.Windows.Forms");
		if (image == NULL)
			return FALSE;
		post = mono_class_get_method_from_name_p(mono_class_from_name_p(image, "System.Windows.Forms", "XplatUI"), "PostMessage", 4);
	}
	ret = mono_runtime_invoke_p(post, NULL, args, &exc);
	return exc == NULL && *(char *)mono_object_unbox_p(ret);
}

int SendMessage(void *hWnd, int msg, int wParam, int lParam)
{
	return 0;
}

int ReleaseCapture(void)
{
	return TRUE;
}

int ExitWindowsEx(int flg, int rea)
{
	return TRUE;
}

int SetWindowLong(int hwnd, int nIndex, int dwNewLong)
{
	return 0;
}

int GetWindowLong(int hwnd, int nIndex)
{
	return 0;
}

int SetForegroundWindow(void *hWnd)
{
	return TRUE;
}

int ShowWindowAsync(void *hWnd, int nCmdShow)
{
	return TRUE;
}

int IsIconic(void *hWnd)
{
	return FALSE;
}

void *GetActiveWindow(void)
{
	return NULL;
}

int DestroyIcon(void *hIcon)
{
	return TRUE;	/* the shell stand-in hands out no icons to free */
}

/* ---------------------------------------------------------------- gdi32 */

int GetBkColor(void *hdc)
{
	return 0x00FFFFFF;	/* a device context's background starts white */
}

/* ---------------------------------------------------------------- shell32 */

#define CSIDL_COMMON_MUSIC 0x0035
#define CSIDL_COMMON_PICTURES 0x0036
#define CSIDL_COMMON_VIDEO 0x0037
#define MAX_PATH 260

typedef struct BROWSEINFO BROWSEINFO;
typedef struct SHFILEINFO SHFILEINFO;

int SHGetSpecialFolderPath(void *hwndOwner, char *lpszPath, int nFolder, int fCreate)
{
	const char *home = getenv("HOME"), *name;
	struct stat st;

	switch (nFolder) {
	case CSIDL_COMMON_MUSIC: name = "Music"; break;
	case CSIDL_COMMON_PICTURES: name = "Pictures"; break;
	case CSIDL_COMMON_VIDEO: name = "Videos"; break;
	default: return FALSE;
	}
	if (home == NULL || snprintf(lpszPath, MAX_PATH, "%s/%s", home, name) >= MAX_PATH)
		return FALSE;
	if (!is_folder(lpszPath, &st) && !(fCreate && mkdir(lpszPath, 0777) == 0)) {
		lpszPath[0] = '\0';
		return FALSE;
	}
	return TRUE;
}

int ShellExecute(void *hWnd, const char *lpOperation, const char *lpFile, const char *lpParameters,
	const char *lpDirectory, int nShowCmd)
{
	return 31;	/* SE_ERR_NOASSOC: no program here opens it */
}

void *SHBrowseForFolder(BROWSEINFO *lbpi)
{
	return NULL;	/* no folder chosen */
}

int SHParseDisplayName(const unsigned short *pszName, void *pbc, void **ppidl, unsigned sfgaoIn,
	unsigned *psfgaoOut)
{
	*ppidl = NULL;
	*psfgaoOut = 0;
	return (int)0x80004005;	/* E_FAIL: there is no shell name space */
}

int SHGetPathFromIDList(void *pidl, char *pszPath)
{
	if (pszPath != NULL)
		pszPath[0] = '\0';
	return FALSE;
}

void *SHGetFileInfo(const char *pszPath, unsigned dwFileAttributes, SHFILEINFO *psfi, unsigned cbSizeFileInfo,
	unsigned uFlags)
{
	return NULL;	/* no shell type names or icons */
}

/* ---------------------------------------------------------------- version: no file has version information */

unsigned GetFileVersionInfoSize(const char *lptstrFilename, void *lpdwHandle)
{
	return 0;
}

int GetFileVersionInfo(const char *lptstrFilename, unsigned dwHandle, unsigned dwLen, void *lpData)
{
	return FALSE;
}

int VerQueryValue(void *pBlock, const char *lpSubBlock, void **lplpBuffer, unsigned *puLen)
{
	*puLen = 0;
	return FALSE;
}
