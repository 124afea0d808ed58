using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace cambiarFecHor
{
    public class ProgramTests
    {
        // Runs the built program as its users do, in the given working directory.
        static void Ejecuta(string carpeta, params string[] args)
        {
            var inicio = new ProcessStartInfo("dotnet") { WorkingDirectory = carpeta };
            inicio.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "sis000026s.dll"));
            foreach (string arg in args)
                inicio.ArgumentList.Add(arg);
            using (Process proceso = Process.Start(inicio))
            {
                proceso.WaitForExit();
                // Rejected input still exits with 0, so failures show only in the log.
                Assert.Equal(0, proceso.ExitCode);
            }
        }

        [Fact]
        public void CadaRechazoAgregaUnaLineaConFechaAlLog()
        {
            // A fresh directory keeps the log empty, so line i belongs to call i.
            string carpeta = Directory.CreateTempSubdirectory().FullName;
            Ejecuta(carpeta);
            Ejecuta(carpeta, "a.txt,13,12,2026");
            Ejecuta(carpeta, "a.txt,13,12,2026,10:30");
            Ejecuta(carpeta, "a.txt,13,xx,2026,10:30:00");

            string[] lineas = File.ReadAllLines(Path.Combine(carpeta, "sis000026log.txt"));
            string[] mensajes = { "No se han enviado los parámetros", "Faltan parámetros por enviar",
                "El parámetro de la hora se necesita enviar con el siguiente formato HH:MM:SS", "System.FormatException" };
            for (int i = 0; i < mensajes.Length; i++)
            {
                // Search for ":" plus the message because the date prefix itself contains colons.
                // A missing message gives -1, which becomes an empty prefix, so TryParse fails and
                // the assertion reports the line.
                int fin = lineas[i].IndexOf(":" + mensajes[i]);
                Assert.True(DateTime.TryParse(lineas[i].Substring(0, Math.Max(fin, 0)), out _), lineas[i]);
            }
            Assert.False(File.Exists(Path.Combine(carpeta, "a.txt")));
        }

        [Fact]
        public void FijaLaFechaDeUnArchivoExistenteYCreaElQueFalta()
        {
            string carpeta = Directory.CreateTempSubdirectory().FullName;
            string existente = Path.Combine(carpeta, "a.txt"), nuevo = Path.Combine(carpeta, "nuevo.txt");
            File.WriteAllText(existente, "contenido");
            Ejecuta(carpeta, "a.txt,13,12,2026,10:30:00");
            Ejecuta(carpeta, "nuevo.txt,1,2,2025,08:05:09");

            // Arguments run name, day, month, year, time, so "13,12,2026" means 13 December 2026.
            Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), File.GetLastWriteTime(existente));
            Assert.Equal("contenido", File.ReadAllText(existente));
            Assert.Equal(new DateTime(2025, 2, 1, 8, 5, 9), File.GetLastWriteTime(nuevo));
            Assert.Equal(0, new FileInfo(nuevo).Length);
            // A successful run writes no log line.
            Assert.False(File.Exists(Path.Combine(carpeta, "sis000026log.txt")));
        }
    }
}
