/*
 * Runs the attenuator calculator end to end in a pseudo-terminal and checks what it prints. Each
 * test opens a Sesion, which starts the program and has a background thread copy its output into a
 * shared buffer. Espera searches that buffer from a read position that only moves forward, so
 * prompts must be awaited in the order the program prints them. Responde types an answer after its
 * prompt, Sal chooses the exit option and checks that the process ends, and Calcula bundles the
 * three prompts the numeric tests share.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace CalculoAtenuadores.Tests
{
    // Runs the built program inside a pseudo-terminal (util-linux script), because Console.ReadKey
    // needs a real console, and answers each prompt once it has been shown, as a user does.
    public class ProgramTests
    {
        sealed class Sesion : IDisposable
        {
            readonly Process proceso;
            /// <summary>
            /// Written by the reader thread and read by Espera, so every access holds its lock.
            /// </summary>
            readonly StringBuilder salida = new StringBuilder();
            /// <summary>
            /// Position in the cleaned output up to which text has been consumed; searches start
            /// here so a prompt already matched is not found again.
            /// </summary>
            int leido;

            public Sesion()
            {
                string dll = Path.Combine(AppContext.BaseDirectory, "CalculoAtenuadores.dll");
                // The options keep script quiet, flush output as it comes, return the child's exit
                // code and run the given command; /dev/null discards the typescript file.
                var inicio = new ProcessStartInfo("script", $"-qfec \"dotnet '{dll}'\" /dev/null")
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                };
                // Fixes the locale, which .NET on Linux uses for its culture, so numbers print
                // with a point as the expected values such as 199.37 assume.
                inicio.Environment["LC_ALL"] = "C.UTF-8";
                proceso = Process.Start(inicio);
                new Thread(() =>
                {
                    var bloque = new char[4096];
                    int n;
                    // Read returns 0 only at end of stream, when the process closes its output,
                    // which ends the thread.
                    while ((n = proceso.StandardOutput.Read(bloque, 0, bloque.Length)) > 0)
                        lock (salida) salida.Append(bloque, 0, n);
                }) { IsBackground = true }.Start();
            }

            // Waits until the text shows up after what was already read and returns the output
            // in between, with the terminal's colour and cursor codes left out.
            public string Espera(string texto)
            {
                var limite = DateTime.Now.AddSeconds(30);
                while (DateTime.Now < limite)
                {
                    lock (salida)
                    {
                        // The whole buffer is cleaned on each pass so that leido always indexes
                        // the same cleaned text.
                        string limpio = Regex.Replace(salida.ToString(), @"\x1b(\[[0-9;?]*[ -/]*[@-~]|[()][0-9A-Za-z]|[=>])", "");
                        int i = limpio.IndexOf(texto, leido, StringComparison.Ordinal);
                        if (i >= 0)
                        {
                            // With leido 10, a match at index 30 and a 5-character text, this
                            // takes characters 10 to 34 and moves leido to 35.
                            string tramo = limpio.Substring(leido, i + texto.Length - leido);
                            leido = i + texto.Length;
                            return tramo;
                        }
                    }
                    Thread.Sleep(20);
                }
                // After 30 seconds, the raw buffer is reported to show what the program printed
                // instead.
                lock (salida) throw new TimeoutException($"'{texto}' no aparece en:\n{salida}");
            }

            // Types the answer only once its prompt has been shown, since input written before the
            // program reads it can be lost, and returns the output up to the prompt.
            public string Responde(string pregunta, string respuesta)
            {
                string tramo = Espera(pregunta);
                proceso.StandardInput.Write(respuesta);
                proceso.StandardInput.Flush();
                return tramo;
            }

            // Chooses option 7 and returns the program's exit code.
            public int Sal()
            {
                Responde("Elige una opcion: ", "7\n");
                Espera("Programa terminado.");
                // WaitForExit returns false after 30000 ms without exit, which fails the test.
                Assert.True(proceso.WaitForExit(30000));
                return proceso.ExitCode;
            }

            public void Dispose()
            {
                // Kills the whole tree, including the dotnet child of script, when a test stops
                // before the program exits.
                if (!proceso.HasExited) proceso.Kill(true);
                proceso.Dispose();
            }
        }

        static string Calcula(string opcion, string impedancia, string atenuacion)
        {
            using var sesion = new Sesion();
            sesion.Responde("Elige una opcion: ", opcion + "\n");
            sesion.Responde("Impedancia en ohmios: ", impedancia + "\n");
            sesion.Responde("Atenuacion en decibelios: ", atenuacion + "\n");
            // The results are printed before this prompt, so the returned span holds them; the
            // space answers the key press.
            string resultado = sesion.Responde("Pulsa una tecla cualquiera...", " ");
            Assert.Equal(0, sesion.Sal());
            return resultado;
        }

        [Theory]
        [InlineData("1", "199.37", "803.17")]
        [InlineData("2", "99.68", "803.17")]
        [InlineData("4", "448.22", "1805.71")]
        [InlineData("5", "224.11", "1805.71")]
        public void AtenuadoresA600Ohmios6Decibelios(string opcion, string r1, string r2)
        {
            string resultado = Calcula(opcion, "600", "6");
            // The terminal turns each printed newline into CR LF, hence the \r\n.
            Assert.Contains($">>R1 es: {r1}\r\n>>R2 es: {r2}\r\n", resultado);
        }

        [Fact]
        public void TPuenteadaA600Ohmios20Decibelios()
        {
            string resultado = Calcula("3", "600", "20");
            Assert.Contains(">>R1 es: 600\r\n>>R2 es: 66.67\r\n>>R3 es: 5400\r\n", resultado);
        }

        [Fact]
        public void AcercaDeMuestraLaLicencia()
        {
            using var sesion = new Sesion();
            sesion.Responde("Elige una opcion: ", "6\n");
            sesion.Espera("ACERCA DE ...");
            sesion.Espera("Calculo de Atenuadores -- Licencia Creative Commons (2017)");
            sesion.Responde("Pulsa una tecla cualquiera...", " ");
            Assert.Equal(0, sesion.Sal());
        }

        [Fact]
        public void EntradaNoValidaVuelveAlMenu()
        {
            using var sesion = new Sesion();
            // An empty line is an invalid menu choice; the test then gives a non-numeric impedance
            // and expects both errors to lead back to the menu.
            sesion.Responde("Elige una opcion: ", "\n");
            sesion.Espera("Elige una opcion valida!");
            sesion.Responde("Pulsa una tecla cualquiera...", " ");
            sesion.Responde("Elige una opcion: ", "1\n");
            sesion.Responde("Impedancia en ohmios: ", "abc\n");
            sesion.Espera("Introduce un valor numerico valido!");
            sesion.Responde("Pulsa una tecla cualquiera...", " ");
            sesion.Espera("7.- Salir del programa");
            Assert.Equal(0, sesion.Sal());
        }
    }
}
