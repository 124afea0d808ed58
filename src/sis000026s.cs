using System;

namespace cambiarFecHor
{
    class ArchivoLog
    {
        private string nombreArchivo;

        public ArchivoLog(string nombre)
        {
            nombreArchivo = nombre;
        }

        public bool ExisteArchivo()
        {
            return System.IO.File.Exists(this.nombreArchivo);
        }

        /// <summary>
        /// With agrega false the log file is overwritten; every call here passes true, so entries
        /// accumulate.
        /// </summary>
        public void AgregaLog(string mensaje, bool agrega = false)
        {
            mensaje = System.DateTime.Now.ToString() + ":" + mensaje;

            using (System.IO.StreamWriter outfile = 
                    new System.IO.StreamWriter(this.nombreArchivo, agrega))
            {
                outfile.Write(mensaje + System.Environment.NewLine);
            }                
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            // Relative name, so the log is written in the current working directory.
            ArchivoLog log = new ArchivoLog("sis000026log.txt");
            try
            {
                if (args.Length < 1)
                {
                    log.AgregaLog("No se han enviado los parámetros", true);
                    return;
                }
                string param = args[0];
                // Splitting on commas means the path itself cannot contain a comma; fields after
                // the fifth are ignored.
                string[] datos = param.Split(',');                
                if (datos.Length < 5) {
                    log.AgregaLog ("Faltan parámetros por enviar", true);
                    return;
                }

                string archivo = datos[0];
                // Non-numeric text makes Convert.ToInt32 throw FormatException, which the catch
                // below logs.
                int dia = Convert.ToInt32(datos[1]);
                int mes = Convert.ToInt32(datos[2]);
                int anio = Convert.ToInt32(datos[3]);
                string tiempo = datos[4];                
                string[] tiempos = tiempo.Split (':');
                if (tiempos.Length < 3) {
                    log.AgregaLog ("El parámetro de la hora se necesita enviar con el siguiente formato HH:MM:SS", true);
                    return;                    
                }
                int hora = Convert.ToInt32(tiempos[0]);
                int minutos = Convert.ToInt32(tiempos[1]);
                int segundos = Convert.ToInt32(tiempos[2]);

                // File.Create returns an open stream; closing it releases the handle before the
                // timestamp is set.
                if (!System.IO.File.Exists (archivo))
                    System.IO.File.Create (archivo).Close();            
                
                System.IO.File.SetLastWriteTime(archivo, new DateTime(anio, mes, dia, hora, minutos, segundos));
            }
            catch (Exception ex)
            {
                // Any exception is logged with its full stack trace, and the process still exits
                // normally.
                log.AgregaLog (ex.ToString(), true);
            }
        }
    }
}
