/*
 * Byte-backed flag for the WebSocket frame mask bit: Unmask is 0, Mask is 1.
 */
namespace WebSocketSharp {
    internal enum Mask : byte
    {
        Unmask = 0x0,
        Mask = 0x1
    }
}
