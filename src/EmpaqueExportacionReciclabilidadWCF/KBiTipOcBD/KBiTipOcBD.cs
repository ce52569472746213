/*
 * Exposes a WCF service client to COM. Each public method converts COM-style arguments (DBNull,
 * object-wrapped arrays) into the typed arrays the service contract expects, forwards the call
 * through the com proxy and turns failures into COMException. Set_Appserver must run first to
 * build the channel, and ProgramLogin should follow. Several methods recover from a communication
 * failure or timeout by calling InicializaServer, which rebuilds the channel from the stored host
 * and port and replays the stored login before retrying once. Service faults pass their message
 * straight through, while other errors are prefixed with the exception type name.
 */
using System.Runtime.InteropServices;
using KactusDiscovery;
using System;

namespace KBiTipOcBD
{
    /// <summary>
    /// AutoDual exposes the class members through a dual COM interface, and ProgId lets late-bound
    /// clients create the object by name; the Guid pins its COM class id.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("6B9EDC26-FEE2-4B61-A8BD-DDD7224F7364")]
    [ProgId("KBiTipOcBD.KBiTipOc")]
    public class KBiTipOc : IKBiTipOc, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Host and port last passed to Set_Appserver; InicializaServer reuses them to rebuild the
        /// channel.
        /// </summary>
        string g_host;
        string g_port;

        /// <summary>
        /// WCF channel proxy, null until Set_Appserver runs. A call before that fails with
        /// NullReferenceException, which the general catch wraps as COMException.
        /// </summary>
        ServiceReference.IKBiTipOcWCF com;
        /// <summary>
        /// Login input captured by ProgramLogin and replayed by InicializaServer; g_data_out and
        /// g_Txterror only receive the results of that replayed login.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;


        /// <summary>
        /// A null result becomes DBNull.Value, so COM callers get a database null instead of an
        /// empty reference. A communication failure or timeout triggers one reconnect and one
        /// retry.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object result;
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (result == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return result;
                }
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // FaultException derives from CommunicationException, so this clause must come
                // before it; service-reported faults reach the caller with their message and never
                // trigger a reconnect.
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // If the retry fails again, the new exception leaves this catch clause as thrown,
                // because sibling catch clauses do not handle exceptions raised inside a catch.
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (result == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return result;
                }
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Type name and message are joined with no separator, for example the full type
                // name followed directly by the message text.
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        /// <summary>
        /// Normalises COM arguments before forwarding: a null CommandText becomes empty, and Params
        /// is reshaped into the object[] the contract requires. Example: DBNull becomes "" and is
        /// then wrapped as the one-element array [""], while an existing object[] passes through
        /// unchanged.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            if (Params is System.DBNull)
                Params = "";

            object[] Params_ = null;

            // Any non-array value, including a single scalar parameter, is wrapped in a
            // one-element array.
            if (Params is object[])
            {
                if (!(Params is System.DBNull))
                    Params_ = (object[])Params;
                else
                {
                    Params_ = new object[1];
                    Params_[0] = Params;
                }
            }
            else
            {
                Params_ = new object[1];
                Params_[0] = Params;
            }

            try
            {
                object result;
                // Params_ goes by ref to the service, but its returned value is not copied back;
                // after each successful call the caller's Params is reset to an empty string.
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params_, ref OwnerData);
                Params = "";
                return result;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                throw new COMException(fex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Reconnects and retries once with the already normalised Params_ and CommandText.
                InicializaServer();
                object result;
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params_, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object result;
                result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params_, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        /// <summary>
        /// DBNull is replaced by [""], and anything else must already be an object[]. That cast
        /// runs before the try block, so a wrong type reaches the caller as InvalidCastException
        /// rather than COMException. Only communication failures get a reconnect and retry.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] Data_ = null;

            if (!(Data is System.DBNull))
                Data_ = (object[])Data;
            else
            {
                Data_ = new object[1];
                Data_[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, Data_);

            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException)
            {

                InicializaServer();
                return com.AS_DataRequest(ProviderName, Data_);



            }
            catch (TimeoutException tex)
            {
                // A timeout is not retried; it is reported as the exception type name followed by
                // the shared inactivity message.
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        /// <summary>
        /// Takes no arguments to normalise. It retries once after a communication failure, while a
        /// timeout becomes a COMException carrying the type name and the inactivity message.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException)
            {

                InicializaServer();
                return com.AS_GetProviderNames();



            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        /// <summary>
        /// OwnerData goes by ref straight to the service; the retry and timeout rules are the same
        /// as in AS_GetProviderNames.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException)
            {

                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);



            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        /// <summary>
        /// Row is forwarded as it is, without the object[] reshaping done in AS_DataRequest; the
        /// retry rules match AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException)
            {

                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);



            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        /// <summary>
        /// Unlike the other AS_ methods, no reconnect is attempted. A communication failure becomes
        /// a COMException with its own message, and a timeout uses the inactivity message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.Message);

            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }


        /// <summary>
        /// Stores the raw input in g_data_in before the cast, so InicializaServer can replay this
        /// login later. A communication failure or timeout does not throw: the method returns 0,
        /// sets p_data_out to a boxed 0 and puts the exception message in p_txtError. Callers
        /// therefore need to check p_txtError as well as the result.
        /// </summary>
        public Int32 ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError)
        {
            try
            {
                Object[] localData_in = null;

                g_data_in = p_data_in;

                localData_in = (Object[])p_data_in;

                Object[] localData_out = null;
                Int32 localResult_out = 0;

                // On success, p_txtError comes from the service's own out parameter.
                localResult_out = com.ProgramLogin(localData_in, out localData_out, out p_txtError);
                p_data_out = localData_out;

                return localResult_out;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException ex)
            {

                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;

            }
            catch (TimeoutException tex)
            {
                p_data_out = 0;
                p_txtError = tex.Message;
                return 0;

            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        
        /// <summary>
        /// DBNull becomes [""], and other values are cast to object[] before the try block, so a
        /// wrong type surfaces as InvalidCastException. No reconnect is attempted: communication
        /// failures and timeouts both become a COMException with the type name followed by the
        /// inactivity message.
        /// </summary>
        public Int32 Generic(Object pDataIN, out Object pDataOUT)
        {
            Object[] localData_in = null;

            if (pDataIN is System.DBNull)
            {
                localData_in = new Object[1];
                localData_in[0] = "";
            }
            else
            {
                localData_in = (Object[])pDataIN;
            }
            try
            {
                Object[] localData_out = null;
                Int32 localResult_out = 0;
                localResult_out = com.Generic(localData_in, out localData_out);
                pDataOUT = localData_out;
                return localResult_out;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message); // Excepción no controlada, usa el tipo de error por defecto			
            }
        }

        /// <summary>
        /// This method and the ones after it through AsignaEmpresa share one error pattern. There
        /// is no retry, and communication or timeout errors become a COMException made of the type
        /// name, two spaces and the inactivity message.
        /// </summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The cast to object[] runs inside the try, so a wrong type is reported as a COMException
        /// with the cast exception's type and message. The array the service returns is assigned to
        /// pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] localArrPrograma = (object[])pArrPrograma;
                object[] localDataOUT = null;
                com.BuscarPathProgramaArreglo(localArrPrograma, pStParams, pStTipUsua, pStCodUsua, out localDataOUT);
                pDataOUT = localDataOUT;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Casts the input to object[] and returns the service's integer result unchanged.
        /// </summary>
        public Int32 GenerarRMT(object pDataIN)
        {
            try
            {
                object[] localDataIN = (object[])pDataIN;
                return com.GenerarRMT(localDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The input must be an object[]; otherwise the cast failure is reported through the
        /// general COMException path.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] localDataIN = (object[])pDataIN;
                com.AsignaEmpresa(localDataIN);
                
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Reconnects and retries once on a communication failure or timeout, casting pDataIN again
        /// in the retry. On success, pStError comes from the service's out parameter.
        /// </summary>
        public Int32 EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] localDataIN = (object[])pDataIN;
                object[] localDataOUT = null;
                Int32 localResult = com.EjecutarSQL(localDataIN, out localDataOUT, out pStError);
                pDataOUT = localDataOUT;
                return localResult;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message); //Es un mensaje personalizado		
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object[] localDataIN = (object[])pDataIN;
                object[] localDataOUT = null;
                Int32 localResult = com.EjecutarSQL(localDataIN, out localDataOUT, out pStError);
                pDataOUT = localDataOUT;
                return localResult;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] localDataIN = (object[])pDataIN;
                object[] localDataOUT = null;
                Int32 localResult = com.EjecutarSQL(localDataIN, out localDataOUT, out pStError);
                pDataOUT = localDataOUT;
                return localResult;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Shared text for communication and timeout errors in several methods, saying in Spanish
        /// that the idle time was exceeded and asking the user to log in again.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// COM needs this public parameterless constructor to create the object; com stays null
        /// until Set_Appserver is called.
        /// </summary>
        public KBiTipOc()
        {

        }


        /// <summary>
        /// Rebuilds the channel from the stored host and port, then replays the last ProgramLogin
        /// input. It relies on Set_Appserver and ProgramLogin having run earlier; otherwise it
        /// works with null values.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);

            // Only a result of 1 throws here. A replayed login that hits a communication failure
            // or timeout returns 0, so the caller goes on to retry on the new channel.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Stores host and port for later reconnects and replaces com with the Channel of a new
        /// ServiceWrapper; the previous proxy is simply overwritten.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            com = new ServiceWrapper<ServiceReference.IKBiTipOcWCF>(host, port).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A faulted WCF channel is aborted, because Close on a faulted channel throws; otherwise
        /// Close shuts it down gracefully. Nothing happens when Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                System.ServiceModel.IClientChannel channel = (System.ServiceModel.IClientChannel)com;
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }

        }
    }
}
