/* Stand-in for the phone's native CheckURLScheme, which CheckInstalledApp imports from "__Internal".
   It answers from PHONE_APPS, the comma-separated apps installed on the stand-in phone. Not a phone. */
#include <stdlib.h>
#include <string.h>

int CheckURLScheme(const char *url)
{
	const char *apps = getenv("PHONE_APPS");
	size_t length = strlen(url);
	for (const char *app = apps; app != NULL; app = strchr(app, ','), app = app ? app + 1 : NULL)
		if (strncmp(app, url, length) == 0 && (app[length] == ',' || app[length] == '\0'))
			return 1;
	return 0;
}
