/*
 * Names the kinds of HTTP stream with fixed integer codes, from noneHTTP at 0 to UnknownHTTP at 6.
 */
namespace jp.dip.cynomex.Common {
    /// <summary>
    /// HTTPストリームの種類
    /// </summary>
    public enum HttpStreamType {
        noneHTTP      = 0,
        HTTP          = 1,
        CONNECT       = 2,
        WebDAV        = 3,
        WebSocket     = 4,
        HTTP2         = 5,
        UnknownHTTP   = 6,
    };
}
