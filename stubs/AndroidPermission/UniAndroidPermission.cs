// Stand-in for the Android permission plug-in: permissions are granted, unless the
// ANDROID_PERMISSION_REFUSED setting is 1.
using System;

public enum AndroidPermission { WRITE_EXTERNAL_STORAGE }

public static class UniAndroidPermission
{
    public static bool IsPermitted(AndroidPermission permission) => Environment.GetEnvironmentVariable("ANDROID_PERMISSION_REFUSED") != "1";
}
