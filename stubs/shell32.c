/* Stand-in for Windows' shell32 on Linux, built as libshell32.so and found through
   LD_LIBRARY_PATH: SHQueryUserNotificationState answers "accepts notifications" (5), S_OK. */
int SHQueryUserNotificationState(int *state)
{
	*state = 5;
	return 0;
}
