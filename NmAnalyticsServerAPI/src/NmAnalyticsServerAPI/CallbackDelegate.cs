/*
 * Defines an unsafe callback that receives alert data through raw pointers to native structures.
 */
namespace NmAnalyticsServerAPI {
    
    
    public unsafe delegate void CallbackDelegate(std.NativeBlock* token, std.NativeBlock* source_id, NmTimeStamp.CmTimeStamp timestamp, std.NativeAlert* alert, byte* image, int image_size, std.NativeBlock* text, int trans_id);
}
