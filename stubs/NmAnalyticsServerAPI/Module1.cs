// Stand-in for the native half of the mixed NmAnalyticsServerAPI assembly, which can't be had: the
// functions behind std.NativeBlock. AssignBlock copies the whole block from source to target;
// ReleaseBlock clears it.
internal static unsafe class Module1
{
    internal static void AssignBlock(std.NativeBlock* target, std.NativeBlock* source)
    {
        System.Buffer.MemoryCopy(source, target, sizeof(std.NativeBlock), sizeof(std.NativeBlock));
    }

    internal static void ReleaseBlock(std.NativeBlock* target)
    {
        byte* bytes = (byte*)target;
        for (int i = 0; i < sizeof(std.NativeBlock); i++)
            bytes[i] = 0;
    }
}
