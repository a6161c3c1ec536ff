using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

/// <summary>
/// Zipit's archives: folders and single files in and out, and entries that would land outside.
/// </summary>
public class ZipitTests : Escenario {
    string Ruta(string nombre) => Path.Combine(Path.GetDirectoryName(datos), nombre);

    [Theory]
    [InlineData("")]
    [InlineData("/")]
    public void AFolderZipsAndExtractsAgain(string barraFinal) {
        Directory.CreateDirectory(Ruta("origen/sub"));
        File.WriteAllText(Ruta("origen/a.txt"), "a");
        File.WriteAllText(Ruta("origen/sub/b.txt"), "b");
        new GameObject("zip").AddComponent<Zipit>().CreateSample(Ruta("libro.zip"), null, Ruta("origen") + barraFinal);
        Zipit.ExtractZipFile(Ruta("libro.zip"), null, Ruta("destino"));
        Assert.Equal(("a", "b"), (File.ReadAllText(Ruta("destino/a.txt")), File.ReadAllText(Ruta("destino/sub/b.txt"))));
    }

    [Fact]
    public void AFileZipsAndUnzipsIntoAFolder() {
        File.WriteAllText(Ruta("uno.txt"), "uno");
        Zipit.Zip(Ruta("uno.txt"), Ruta("uno.zip"));
        Directory.CreateDirectory(Ruta("destino"));
        Zipit.UnZip(Ruta("uno.zip"), Ruta("destino"));
        Assert.Equal("uno", File.ReadAllText(Ruta("destino/uno.txt")));
    }

    [Fact]
    public void AnEntryOutsideTheFolderIsSkipped() {
        using (ZipOutputStream zip = new ZipOutputStream(File.Create(Ruta("malo.zip")))) {
            foreach (string nombre in new[] { "../fuera.txt", "dentro.txt" }) {
                zip.PutNextEntry(new ZipEntry(nombre));
                zip.Write(new byte[] { 65 }, 0, 1);
            }
        }
        Zipit.ExtractZipFile(Ruta("malo.zip"), null, Ruta("destino"));
        Assert.True(File.Exists(Ruta("destino/dentro.txt")));
        Assert.False(File.Exists(Ruta("fuera.txt")));
        Zipit.UnZip(Ruta("malo.zip"), Ruta("destino"));
        Assert.False(File.Exists(Ruta("fuera.txt")));
    }
}
