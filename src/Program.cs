/*
 * Runs a console menu that computes resistor values for resistive attenuators of five layouts (T,
 * H, bridged T, PI and O) from a line impedance and an attenuation in decibels. Main loops by
 * clearing the screen, drawing the menu and reading an option. A switch then draws the chosen
 * network, reads two numbers and prints the rounded resistances. The small static helpers only set
 * console colours and are called around headings and results so values stand out. Only option 7
 * ends the loop; every other path pauses for a key and redraws the menu.
 */
using System;

namespace CalculoAtenuadores
{
    class Program
    {
        /// <summary>
        /// Each colour helper changes one console property, which stays in effect until changed
        /// again or reset by textoDefecto, so highlighted writes are followed by a reset.
        /// </summary>
        static void textoAmarillo()
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
        }
        static void textoBlanco()
        {
            Console.ForegroundColor = ConsoleColor.White;
        }
        static void fondoAzul()
        {
            Console.BackgroundColor = ConsoleColor.Blue;
        }
        static void fondoVerde()
        {
            Console.BackgroundColor = ConsoleColor.DarkGreen;
        }
        static void fondoRojo()
        {
            Console.BackgroundColor = ConsoleColor.Red;
        }
        static void textoDefecto()
        {
            Console.ResetColor();
        }

 /// <summary>
 /// Runs the menu loop until option 7 sets salir. Each pass draws the banner and options, parses
 /// the choice, runs one switch case inside a try that catches bad numeric input, and then waits
 /// for a key unless the user chose to exit.
 /// </summary>
 public static void Main(string[] args)
        {
            // Shared by all cases: z0 is the impedance, att the attenuation in dB, k the voltage
            // ratio 10^(att/20), and re, rs, rp hold the first, second and third resistor printed
            // by the current case.
            double z0, att, re, rs, rp, k;
            bool salir = false;

            while (!salir) {
            // Clearing at the top of each pass means results stay visible only until the key
            // press.
            Console.Clear();
            textoBlanco();
            fondoAzul();
            Console.WriteLine("╔═══════════════════════════════════════╗");
            Console.WriteLine("║ CALCULO DE ATENUADORES -- Versión 0.1 ║");
            Console.WriteLine("╚═══════════════════════════════════════╝");
            // The reset comes before the menu body so the banner's blue background does not spill
            // onto the option lines.
            textoDefecto();
            Console.WriteLine("\n  1.- Atenuador en T");
            Console.WriteLine("  2.- Atenuador en H");
            Console.WriteLine("  3.- Atenuador en T puenteada");
            Console.WriteLine("  4.- Atenuador en PI");
            Console.WriteLine("  5.- Atenuador en O");
            Console.WriteLine("  6.- Acerca de ...");
            Console.WriteLine("  7.- Salir del programa");
            Console.Write("\nElige una opcion: ");

            String elige = Console.ReadLine();
            int opcion;
            // Text that is not an integer, including an empty line, becomes 0. That value, like
            // any number outside 1 to 7, falls to the default branch.
            if (!int.TryParse(elige, out opcion))
            {
                opcion = 0;
            }

            // A value that is not a number makes Convert.ToDouble throw FormatException. It is caught
            // below and, like an invalid option, shows an error and goes back to the menu.
            try {
            switch (opcion)
            {
                // Atenuador en T
                case 1:
                    Console.Clear();
                    textoBlanco();
                    fondoAzul();
                    Console.WriteLine("╔════════════════╗");
                    Console.WriteLine("║ ATENUADOR EN T ║");
                    Console.WriteLine("╚════════════════╝");
                    textoDefecto();
                    textoAmarillo();
                    Console.WriteLine("\n ──[R1]──┬──[R1]──");
                    Console.WriteLine("         │        ");
                    Console.WriteLine("        [R2]      ");
                    Console.WriteLine("         │        ");
                    Console.WriteLine("         ┴        ");
                    textoDefecto();


                    Console.Write("\n Impedancia en ohmios: ");
                    z0 = Convert.ToDouble(Console.ReadLine());
                    Console.Write(" Atenuacion en decibelios: ");
                    att = Convert.ToDouble(Console.ReadLine());
                    // k turns decibels into a voltage ratio: 20 dB gives k = 10, and 6 dB gives
                    // about 1.9953. At 0 dB k is 1, so formulas dividing by k-1 divide by zero,
                    // which with doubles gives infinity rather than an exception. A negative
                    // attenuation gives k below 1 and negative resistances.
                    k = Math.Pow(10, (att / 20));
                    // Worked example for z0 = 50 and att = 6: R1 = 50·0.9953/2.9953 ≈ 16.61 and R2
                    // = 50·3.9905/2.9811 ≈ 66.93. Rounding to two decimals affects only the
                    // printed values.
                    re = Math.Round(z0 * ((k - 1) / (k + 1)), 2);
                    rs = Math.Round(z0 * ((2 * k) / ((k * k) - 1)), 2);
                    Console.Write("\n>>R1 es: ");
                    textoBlanco();
                    Console.WriteLine(re);
                    textoDefecto();
                    Console.Write(">>R2 es: ");
                    textoBlanco();
                    Console.WriteLine(rs);
                    textoDefecto();
                    break;

                // Atenuador en H
                case 2:
                    Console.Clear();
                    textoBlanco();
                    fondoAzul();
                    Console.WriteLine("╔════════════════╗");
                    Console.WriteLine("║ ATENUADOR EN H ║");
                    Console.WriteLine("╚════════════════╝");
                    textoDefecto();
                    textoAmarillo();
                    Console.WriteLine("\n ──[R1]──┬──[R1]──");
                    Console.WriteLine("         │        ");
                    Console.WriteLine("        [R2]      ");
                    Console.WriteLine("         │        ");
                    Console.WriteLine(" ──[R1]──┴──[R1]──");
                    textoDefecto();

                    Console.Write("\n Impedancia en ohmios: ");
                    z0 = Convert.ToDouble(Console.ReadLine());
                    Console.Write(" Atenuacion en decibelios: ");
                    att = Convert.ToDouble(Console.ReadLine());
                    k = Math.Pow(10, (att / 20));

                    // The H network is the balanced T. The shunt R2 is unchanged and each of the
                    // four series arms is half the T value, so 6 dB at 50 ohms gives R1 ≈ 8.31 and
                    // R2 ≈ 66.93.
                    re = Math.Round(z0 * ((k - 1) / (2 * (k + 1))), 2);
                    rs = Math.Round(z0 * ((2 * k) / ((k * k) - 1)), 2);

                    Console.Write("\n>>R1 es: ");
                    textoBlanco();
                    Console.WriteLine(re);
                    textoDefecto();
                    Console.Write(">>R2 es: ");
                    textoBlanco();
                    Console.WriteLine(rs);
                    textoDefecto();
                    break;

                // Atenuador en T puenteada
                case 3:
                    Console.Clear();
                    textoBlanco();
                    fondoAzul();
                    Console.WriteLine("╔═══════════════════════════╗");
                    Console.WriteLine("║ ATENUADOR EN T PUENTEADAD ║");
                    Console.WriteLine("╚═══════════════════════════╝");
                    textoDefecto();
                    textoAmarillo();
                    Console.WriteLine("\n  ┌─────[R3]────┐ ");
                    Console.WriteLine("  │             │ ");
                    Console.WriteLine(" ─┴─[R1]─┬─[R1]─┴─");
                    Console.WriteLine("         │        ");
                    Console.WriteLine("        [R2]      ");
                    Console.WriteLine("         │        ");
                    Console.WriteLine("         ┴        ");
                    textoDefecto();

                    Console.Write("\n Impedancia en ohmios: ");
                    z0 = Convert.ToDouble(Console.ReadLine());
                    Console.Write(" Atenuacion en decibelios: ");
                    att = Convert.ToDouble(Console.ReadLine());
                    k = Math.Pow(10, (att / 20));

                    // Each series arm R1 is the line impedance itself. The shunt R2 is Z0/(k-1) and
                    // the bridge R3 is Z0·(k-1), so both depend on the attenuation.
                    re = z0;
                    // At 6 dB and 50 ohms, R1 = 50, R2 = 50/0.9953 ≈ 50.24 and R3 = 50·0.9953 ≈
                    // 49.76. R1 is printed unrounded because it is the entered value itself.
                    rs = Math.Round(z0 / (k - 1), 2);
                    rp = Math.Round(z0 * (k - 1), 2);

                    Console.Write("\n>>R1 es: ");
                    textoBlanco();
                    Console.WriteLine(re);
                    textoDefecto();
                    Console.Write(">>R2 es: ");
                    textoBlanco();
                    Console.WriteLine(rs);
                    textoDefecto();
                    Console.Write(">>R3 es: ");
                    textoBlanco();
                    Console.WriteLine(rp);
                    textoDefecto();
                    break;

                // Atenuador en PI
                case 4:
                    Console.Clear();
                    textoBlanco();
                    fondoAzul();
                    Console.WriteLine("╔═════════════════╗");
                    Console.WriteLine("║ ATENUADOR EN PI ║");
                    Console.WriteLine("╚═════════════════╝");
                    textoDefecto();
                    textoAmarillo();
                    Console.WriteLine("\n   ┌──[R1]──┐  ");
                    Console.WriteLine("  [R2]     [R2]");
                    Console.WriteLine("   │        │  ");
                    Console.WriteLine("   ┴        ┴  ");
                    textoDefecto();

                    Console.Write("\n Impedancia en ohmios: ");
                    z0 = Convert.ToDouble(Console.ReadLine());
                    Console.Write(" Atenuacion en decibelios: ");
                    att = Convert.ToDouble(Console.ReadLine());
                    k = Math.Pow(10, (att / 20));

                    // At 6 dB and 50 ohms, the series R1 = 50·2.9811/3.9905 ≈ 37.35 and each shunt
                    // R2 = 50·2.9953/0.9953 ≈ 150.48. At 0 dB R1 is 0 and R2 is infinite.
                    re = Math.Round(z0 * (((k * k) - 1) / (2 * (k))), 2);
                    rs = Math.Round(z0 * ((k + 1) / (k - 1)), 2);

                    Console.Write("\n>>R1 es: ");
                    textoBlanco();
                    Console.WriteLine(re);
                    textoDefecto();
                    Console.Write(">>R2 es: ");
                    textoBlanco();
                    Console.WriteLine(rs);
                    textoDefecto();
                    break;

                // Atenuador en O
                case 5:
                    Console.Clear();
                    textoBlanco();
                    fondoAzul();
                    Console.WriteLine("╔════════════════╗");
                    Console.WriteLine("║ ATENUADOR EN O ║");
                    Console.WriteLine("╚════════════════╝");
                    textoDefecto();
                    textoAmarillo();
                    Console.WriteLine("\n ──┬─[R1]─┬──");
                    Console.WriteLine("   │      │  ");
                    Console.WriteLine("  [R2]   [R2]");
                    Console.WriteLine("   │      │  ");
                    Console.WriteLine(" ──┴─[R1]─┴──");
                    textoDefecto();

                    Console.Write("\n Impedancia en ohmios: ");
                    z0 = Convert.ToDouble(Console.ReadLine());
                    Console.Write(" Atenuacion en decibelios: ");
                    att = Convert.ToDouble(Console.ReadLine());
                    k = Math.Pow(10, (att / 20));

                    // The O network is the balanced PI. The shunt R2 keeps the PI formula and the
                    // divisor 4k instead of 2k halves each series arm, so 6 dB at 50 ohms gives R1
                    // ≈ 18.68 and R2 ≈ 150.48.
                    re = Math.Round(z0 * (((k * k) - 1) / (4 * (k))), 2);
                    rs = Math.Round(z0 * ((k + 1) / (k - 1)), 2);
                    Console.Write("\n>>R1 es: ");
                    textoBlanco();
                    Console.WriteLine(re);
                    textoDefecto();
                    Console.Write(">>R2 es: ");
                    textoBlanco();
                    Console.WriteLine(rs);
                    textoDefecto();
                    break;

                // Acerca de...
                case 6:
                    // This case prints fixed text only and reads no input, so it cannot raise the
                    // FormatException handled below.
                    Console.Clear();
                    textoBlanco();
                    fondoAzul();
                    Console.WriteLine("╔═══════════════╗");
                    Console.WriteLine("║ ACERCA DE ... ║");
                    Console.WriteLine("╚═══════════════╝");
                    textoDefecto();
                    Console.WriteLine("\n Este programa es Freeware y se puede distribuir libremente. Por");
                    Console.WriteLine(" favor, no intentes modificarlo.");
                    Console.WriteLine("\n Estoy preparando la versión Windows de este programa, junto con");
                    Console.WriteLine(" otras utilidades más. Puedes mirar en mi blog de vez en cuando para");
                    Console.WriteLine(" ver si hay una nueva versión o utilidad.");
                    Console.WriteLine("\n Sígueme en:");
                    Console.WriteLine("\n Blogs -> blog-autor.example, web-autor.example y ciencia-autor.example");
                    Console.WriteLine(" Twitter-> @usuario_ejemplo");
                    Console.WriteLine(" E-Mail -> contacto@correo.example");
                    Console.WriteLine("\n Un cordial saludo. Pedro Ejemplo");
                    // The closing line uses a green background, which stays set until textoDefecto
                    // runs before the pause prompt.
                    fondoVerde();
                    textoBlanco();
                    Console.WriteLine("\nCalculo de Atenuadores -- Licencia Creative Commons (2017)");
                    break;

                // Salir
                case 7:
                    // Only this branch sets the flag. The pause below is skipped and the while
                    // condition ends the program after this pass.
                    salir = true;
                    Console.WriteLine("\nPrograma terminado.");
                    break;
                default:
                    // The red background stays for this message and is reset before the pause
                    // prompt.
                    fondoRojo();
                    textoBlanco();
                    Console.WriteLine("\nElige una opcion valida!");
                    break;

            }
            } catch (FormatException) {
                // This is reached when either number in a case cannot be parsed. The case output
                // stops right after the prompt that failed, and no resistor is printed.
                fondoRojo();
                textoBlanco();
                Console.WriteLine("\nIntroduce un valor numerico valido!");
            }
            // Exiting skips this block, so the program ends without waiting. Otherwise colours are
            // reset and ReadKey(true) waits for one key, without echoing it, before the menu is
            // redrawn.
            if (!salir)
            {
                textoDefecto();
                Console.Write("\nPulsa una tecla cualquiera...");
                Console.ReadKey(true);
            }
            }

        }
    }
}
