/* Stand-in for ObnenexLib.dll, the native library of the Obnenex audio software: it keeps in memory what ObnenexMonitor sets. */
#include <windows.h>
#include <oleauto.h>

static BSTR sProfileName = NULL;
static BOOL bRenderState = FALSE;
static BOOL bVRState = FALSE;

/* Init and Uninit are cdecl; the other six are stdcall, and their bool results are one byte. */
void __cdecl InitObnenexSettings(void)
{
    SysFreeString(sProfileName);
    sProfileName = SysAllocString(L"");
    bRenderState = TRUE;
}

void __cdecl UninitObnenexSettings(void)
{
    SysFreeString(sProfileName);
    sProfileName = NULL;
    bRenderState = FALSE;
}

void __cdecl InitObnenexVRSettings(void)
{
    bVRState = FALSE;
}

void __cdecl UninitObnenexVRSettings(void)
{
    bVRState = FALSE;
}

/* The caller frees the copy it receives; before Init it receives NULL. */
void __stdcall GetCurrentProfileName(BSTR *pstr)
{
    *pstr = sProfileName ? SysAllocString(sProfileName) : NULL;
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

BYTE __stdcall GetRenderState(void)
{
    return (BYTE)(bRenderState != FALSE);
}

BYTE __stdcall SetRenderState(BOOL bState)
{
    bRenderState = bState;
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
