/* Stand-in for ObnenexLib.dll, the native library of the Obnenex audio software: it keeps in memory what ObnenexMonitor sets. */
#include <windows.h>
#include <oleauto.h>

static BSTR sProfileName = NULL;
static BOOL bVRState = FALSE;

/* Init and Uninit are cdecl; the other three are stdcall, and their bool results are one byte. */
void __cdecl InitObnenexSettings(void)
{
    SysFreeString(sProfileName);
    sProfileName = SysAllocString(L"");
}

void __cdecl UninitObnenexSettings(void)
{
    SysFreeString(sProfileName);
    sProfileName = NULL;
}

void __cdecl InitObnenexVRSettings(void)
{
    bVRState = FALSE;
}

void __cdecl UninitObnenexVRSettings(void)
{
    bVRState = FALSE;
}

/* The caller frees its string after the call, so a copy is kept. */
BYTE __stdcall SetCurrentProfileName(BSTR str)
{
    BSTR sCopy = SysAllocString(str ? str : L"");
    if (sCopy == NULL)
        return FALSE;
    SysFreeString(sProfileName);
    sProfileName = sCopy;
    return TRUE;
}

BYTE __stdcall SetVRStateEnable(void)
{
    bVRState = TRUE;
    return TRUE;
}

BYTE __stdcall SetVRStateDisable(void)
{
    bVRState = FALSE;
    return TRUE;
}
