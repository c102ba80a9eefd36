// The Profile page registers this worker so that it can show its notification through
// registration.showNotification; the worker itself needs to do nothing more.
