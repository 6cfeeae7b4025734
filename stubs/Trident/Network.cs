// Stand-in for the LINE SDK's native layer: the SDK's HTTP client, done with HttpClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Trident {

public enum ConnectionType {
  ConnectionTypeUnknown = 0,
  ConnectionTypeWiFi = 1,
  ConnectionTypeMobile = 2
}

public class NetworkRequest : NativeProxy {
  public enum Method {
    GET = 1,
    POST = 2,
    PUT = 3,
    DELETE = 4
  }

  internal class Native {
    internal string url;
    internal Method method = Method.GET;
    internal CacheLoadControl cacheLoadControl = CacheLoadControl.PreferNetwork;
    internal byte[] body;
    internal List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
  }

  internal NetworkRequest(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public NetworkRequest(string url) : this(NativeHandles.Of(new Native()), true) {
    n.url = url;
  }

  internal Native n {
    get { return (Native)native; }
  }

  public void setMethod(Method method) { n.method = method; }
  public void setCacheLoadControl(CacheLoadControl cacheLoadControl) { n.cacheLoadControl = cacheLoadControl; }
  public void setBody(byte[] body) { n.body = body; }
  public void appendHeader(string key, string value) { n.headers.Add(new KeyValuePair<string, string>(key, value)); }
}

public class NetworkResponse : NativeProxy {
  internal class Native {
    internal bool succeed;
    internal int status;
    internal string errorMessage = string.Empty;
    internal byte[] body;
    internal Dictionary<string, string> headers = new Dictionary<string, string>();
  }

  internal NetworkResponse(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public bool isSucceed() { return n.succeed; }
  /// <summary>The stand-in keeps no response cache.</summary>
  public bool isCached() { return false; }
  public ConnectionType getConnectionType() { return ConnectionType.ConnectionTypeUnknown; }
  public int getStatus() { return n.status; }
  public string getErrorMessage() { return n.errorMessage; }
  public byte[] getBody() { return n.body; }

  public StringStringMap getHeaders() {
    return new StringStringMap(NativeHandles.Of(n.headers), true);
  }
}

public class NetworkManager : NativeProxy {
  public delegate void SendCallbackDelegate(NetworkResponse response);

  private static readonly object manager = new object();
  private static readonly HttpClient client = new HttpClient();

  internal NetworkManager(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public static NetworkManager getSharedNetworkManager() {
    return new NetworkManager(NativeHandles.Of(manager), false);
  }

  /// <summary>Sends the request and answers when the reply has arrived.</summary>
  public void send(NetworkRequest request, SendCallbackDelegate callback) {
    NetworkRequest.Native req = request.n;
    NetworkResponse.Native res = new NetworkResponse.Native();
    try {
      using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(req.method.ToString()), req.url)) {
        if (req.body != null) message.Content = new ByteArrayContent(req.body);
        foreach (KeyValuePair<string, string> header in req.headers) {
          message.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
        using (HttpResponseMessage reply = client.SendAsync(message).GetAwaiter().GetResult()) {
          res.status = (int)reply.StatusCode;
          res.succeed = reply.IsSuccessStatusCode;
          res.body = reply.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
          foreach (KeyValuePair<string, IEnumerable<string>> header in reply.Headers.Concat(reply.Content.Headers)) {
            res.headers[header.Key] = string.Join(",", header.Value);
          }
          if (!res.succeed) res.errorMessage = reply.ReasonPhrase;
        }
      }
    } catch (Exception e) {
      res.succeed = false;
      res.errorMessage = e.Message;
    }
    callback(new NetworkResponse(NativeHandles.Of(res), true));
  }
}

}
