// Stand-in for the device SDK's image builder, which is not to be had. "ImageBuilder <dll> <pe>"
// writes the device image: here a short header ("DIMG" and the DLL's length) and the DLL's bytes.
using System;
using System.IO;
using System.Text;

namespace ImageBuilder
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: ImageBuilder <assembly.dll> <image.pe>");
                return 1;
            }
            try
            {
                byte[] assembly = File.ReadAllBytes(args[0]);
                using (BinaryWriter writer = new BinaryWriter(File.Create(args[1])))
                {
                    writer.Write(Encoding.ASCII.GetBytes("DIMG"));
                    writer.Write(assembly.Length);
                    writer.Write(assembly);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("ImageBuilder: " + e.Message);
                return 1;
            }
        }
    }
}
