/* Replacement for the user32.dll and Advapi32 calls that ShowHide makes, on X11, where Mono's
   WinForms keeps its windows. Built as libuser32.so and libAdvapi32.so beside ShowHide.exe. */
#include <X11/Xlib.h>
#include <pwd.h>
#include <string.h>
#include <unistd.h>

static Display *display;

int GetUserName(char *buffer, int *size)
{
	struct passwd *pw = getpwuid(geteuid());
	if (!pw || strlen(pw->pw_name) >= *size)
		return 0;
	*size = strlen(strcpy(buffer, pw->pw_name)) + 1;
	return 1;
}

/* Mono names a form's outer window; the form's own handle is that window's child. */
static Window find(Window window, const char *title)
{
	Window root, parent, *children, found = 0;
	unsigned int count, i;
	char *name = 0;
	if (!XQueryTree(display, window, &root, &parent, &children, &count))
		return 0;
	if (XFetchName(display, window, &name) && !strcmp(name, title) && count)
		found = children[0];
	for (i = 0; i < count && !found; i++)
		found = find(children[i], title);
	if (name)
		XFree(name);
	if (children)
		XFree(children);
	return found;
}

Window FindWindow(const char *windowClass, const char *windowName)
{
	if (!display && !(display = XOpenDisplay(0)))
		return 0;
	return find(DefaultRootWindow(display), windowName);
}

/* Mono's X11 driver hands this event to the form's WndProc as the message msg. */
int SendMessage(Window hwnd, unsigned int msg, long wParam, long lParam)
{
	XEvent event = {0};
	event.xclient.type = ClientMessage;
	event.xclient.window = hwnd;
	event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
	event.xclient.format = 32;
	event.xclient.data.l[0] = hwnd;
	event.xclient.data.l[1] = msg;
	event.xclient.data.l[2] = wParam;
	event.xclient.data.l[3] = lParam;
	XSendEvent(display, hwnd, False, 0, &event);
	XFlush(display);
	return 0;
}
