using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KBiTipOcBD;
using Xunit;

public class KBiTipOcTests : IDisposable
{
    readonly int port;
    ServiceHost host;
    readonly KBiTipOc kbi = new KBiTipOc();

    public KBiTipOcTests()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        host = KBiTipOcWCF.Program.Start(port);
        kbi.Set_Appserver("localhost", port.ToString());
    }

    public void Dispose()
    {
        kbi.Dispose();
        host.Abort();
    }

    int Login(string user, string password, out object dataOut, out string error)
    {
        return kbi.ProgramLogin(new object[] { user, password }, out dataOut, out error);
    }

    [Fact]
    public void ProgramLogin_devuelve_el_usuario()
    {
        object dataOut;
        string error;
        Assert.Equal(0, Login("ana", "clave", out dataOut, out error));
        Assert.Equal(new object[] { "ana" }, (object[])dataOut);
    }

    [Fact]
    public void ProgramLogin_sin_clave_es_rechazado()
    {
        object dataOut;
        string error;
        Assert.Equal(1, Login("ana", "", out dataOut, out error));
        Assert.Equal("Usuario y clave son obligatorios", error);
    }
}
