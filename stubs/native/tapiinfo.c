/* Stand-in for the phone's TapiInfo.dll, built to libTapiInfo.so beside SDialer.exe. Every
   function answers neutrally; the call and contact notifications post nothing, so tests and tries
   send MsgWindow's messages themselves. */
int GetExTAPIInfo(void *data, int item) { return 0; }
int POOMNotificationsWindow(void *hwnd) { return 0; }
int RegestryActiveCallNotify(void *hwnd) { return 0; }
int RegestryPhoneCallTalkingNotify(void *hwnd) { return 0; }
void *capStartMessaging(void *hwnd) { return 0; }
void capStop(void) { }
int InitializeTAPI(void) { return 0; }
int ChangeBacklight(int light) { return 0; }
