/*
 * Tests KBiTipOc against the stub KBiTipOcWCF server hosted in this process, with a new host on a
 * free loopback port for each test instance. Entra logs in as ana, which the stub requires before
 * most calls. The tests check that values pass both ways through the IAppServer and IKBiTipOc
 * calls, that server faults arrive as COMException carrying the fault text, and what happens when
 * the host restarts under a logged-in client.
 */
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
        // Binding to port 0 lets the OS pick a free port; the listener is stopped right away so
        // the service host can take that port.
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
        Assert.Equal(new object[] { "ana" }, Entra());
    }

    [Fact]
    public void ProgramLogin_sin_clave_es_rechazado()
    {
        object dataOut;
        string error;
        // An empty password makes the stub refuse the login with code 1 before any session user is
        // set.
        Assert.Equal(1, Login("ana", "", out dataOut, out error));
        Assert.Equal("Usuario y clave son obligatorios", error);
    }

    object[] Entra()
    {
        object dataOut;
        string error;
        Assert.Equal(0, Login("ana", "clave", out dataOut, out error));
        return (object[])dataOut;
    }

    [Fact]
    public void Datos_del_proveedor()
    {
        Entra();
        int errorCount, recsOut;
        object owner = "dueño";
        object paquete = new byte[] { 1, 2, 3 };
        // The stub returns null here; the test expects the client to hand it to the caller as
        // DBNull.Value.
        Assert.Equal(DBNull.Value, kbi.AS_ApplyUpdates("Salidas", paquete, 0, out errorCount, ref owner));
        Assert.Equal(0, errorCount);
        object param = DBNull.Value;
        Assert.Equal(paquete, kbi.AS_GetRecords("Salidas", -1, out recsOut, 0, null, ref param, ref owner));
        Assert.Equal(1, recsOut);
        // The stub never assigns Params, yet the test expects the DBNull passed in to come back as
        // an empty string.
        Assert.Equal("", param);
        Assert.Contains("Salidas", ((string)kbi.AS_GetProviderNames()).Split(','));
        Assert.Equal("dueño", kbi.AS_GetParams("Salidas", ref owner));
        Assert.Equal("pedido", kbi.AS_DataRequest("Salidas", new object[] { "pedido" }));
        Assert.Equal(paquete, kbi.AS_RowRequest("Salidas", paquete, 0, ref owner));
        kbi.AS_Execute("Salidas", "select 1", ref param, ref owner);
        Assert.Equal("select 1", owner);
    }

    [Fact]
    public void Llamadas_al_servidor()
    {
        Entra();
        object dataOut;
        string error;
        object[] datos = { "a", 7 };
        Assert.Equal(0, kbi.Generic(datos, out dataOut));
        Assert.Equal(datos, (object[])dataOut);
        Assert.Equal(0, kbi.EjecutarSQL(datos, out dataOut, out error));
        Assert.Equal(datos, (object[])dataOut);
        Assert.Equal("", error);
        kbi.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "", "A", "ana", out dataOut);
        Assert.Equal(new object[] { "ana/P1", "ana/P2" }, (object[])dataOut);
        Assert.Equal(2, kbi.GenerarRMT(datos));
        Assert.InRange(kbi.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        TextWriter consola = Console.Out;
        StringWriter salida = new StringWriter();
        Console.SetOut(salida);
        try
        {
            // The stub's session keeps the company from AsignaEmpresa and prints it in the
            // ActualizarSalidas log line, so both calls must reach the same session; that line can
            // be captured because the host writes to this process's Console.
            kbi.AsignaEmpresa(new object[] { "01" });
            kbi.ActualizarSalidas("P9");
        }
        finally
        {
            Console.SetOut(consola);
        }
        Assert.Contains("ActualizarSalidas(empresa 01, programa P9)", salida.ToString());
    }

    [Fact]
    public void Fallos_del_servidor_llegan_como_COMException()
    {
        object dataOut;
        // Before login the stub's session has no user, so its fault text names ProgramLogin.
        Assert.Contains("ProgramLogin", Assert.Throws<COMException>(() => kbi.Generic(new object[] { "a" }, out dataOut)).Message);
        Entra();
        int recsOut;
        object param = DBNull.Value, owner = null;
        Assert.Equal("Proveedor desconocido: Nadie", Assert.Throws<COMException>(() => kbi.AS_GetRecords("Nadie", -1, out recsOut, 0, null, ref param, ref owner)).Message);
    }

    [Fact]
    public void Sesion_perdida()
    {
        Entra();
        int errorCount, recsOut;
        object owner = null, param = DBNull.Value;
        object paquete = new byte[] { 9 };
        kbi.AS_ApplyUpdates("Perdida", paquete, 0, out errorCount, ref owner);
        // The new host opens a new session with no user, while the packet survives because the
        // stub keeps packets in a static dictionary; for this call to succeed, ProgramLogin must
        // have run again on the new session.
        Reinicia();
        Assert.Equal(paquete, kbi.AS_GetRecords("Perdida", -1, out recsOut, 0, null, ref param, ref owner));
        // After a second restart the test expects no recovery: the call must fail with a
        // COMException ending in the inactivity-timeout message.
        Reinicia();
        Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", Assert.Throws<COMException>(() => kbi.AS_GetProviderNames()).Message);
    }

    void Reinicia()
    {
        host.Abort();
        host = KBiTipOcWCF.Program.Start(port);
    }
}
