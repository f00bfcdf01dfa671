using System;

namespace CalroVex.XmlRpc
{
  /// <summary>
  /// A helper class to store the local and remote IP addres and port combination
  /// </summary>
  public class EndpointTestStru:IDisposable
  {
    public String LocalIp
    {
      get
      {
        return _localIPvalue;
      }
      set
      {
        _localIPvalue = value;
      }
    }

    /// <summary>
    /// Auto-property with no backing field of its own, unlike the other endpoint values.
    /// </summary>
    public int LocalPort
    {
      get;
      set;
    }

    public String RemoteIp
    {
      get
      {
        return _remoteIPvalue;
      }
      set
      {
        _remoteIPvalue = value;
      }
    }

    public int RemotePort
    {
      get
      {
        return _remotePortvalue;
      }
      set
      {
        _remotePortvalue = value;
      }
    }

    /// <summary>
    /// Override the HashCode interface.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 31 + (_localIPvalue == null ? 0 : _localIPvalue.GetHashCode());
        hash = hash * 31 + (_remoteIPvalue == null ? 0 : _remoteIPvalue.GetHashCode());
        hash = hash * 31 + _remotePortvalue;
        return hash;
      }
    }

    /// <summary>
    /// Override the Equals interface.
    /// </summary>
    public override bool Equals(Object obj)
    {
      // Null and objects of other types compare unequal before the cast.
      if (!(obj is EndpointTestStru)) return false;
      return Equals((EndpointTestStru)obj);
    }

    /// <summary>
    /// Compares local IP, remote IP and remote port with another endpoint.
    /// </summary>
    public bool Equals(EndpointTestStru other)
    {
      // Equality uses local IP, remote IP and remote port; LocalPort takes no part in it. String
      // comparison is by value.
      if ((_localIPvalue != other.LocalIp) ||
          (_remoteIPvalue != other.RemoteIp) ||
          (_remotePortvalue != other.RemotePort))
        return false;
      return true;
    }

    /// <summary>
    /// Implements the "==' operator.
    /// </summary>
    public static bool operator ==(EndpointTestStru obj1, EndpointTestStru obj2)
    {
      return object.Equals(obj1, obj2);
    }

    /// <summary>
    /// Implements the "!=" operator.
    /// </summary>
    public static bool operator !=(EndpointTestStru obj1, EndpointTestStru obj2)
    {
      return !object.Equals(obj1, obj2);
    }
    /// <summary>
    /// Holds no resources, so there is nothing to release.
    /// </summary>
    public void Dispose()
    {
    }
    private string _localIPvalue;
    private String _remoteIPvalue;
    private int _remotePortvalue;
  }
}
