/*
 * Checks DBManager, IndexesScript and Utilities directly, without loading scenes: purchases saved
 * and deleted by ISBN, book downloads compared by version, units and pages mapped both ways for
 * each age, and localized messages for each edition.
 */
using Xunit;

/// <summary>
/// The rules the jobs rest on: the purchase check, the book version comparison, the unit tables and
/// the messages' languages.
/// </summary>
public class ReglasTests : Escenario {
    [Fact]
    public void OnlyASavedBookIsPurchased() {
        DBManager db = new DBManager();
        string[] isbns = IdentificadoresAppScript.getIsbns();
        // A purchase is held per ISBN. Saving the first ISBN leaves the second unpurchased, and
        // getProducts holds one row with idDetail 7.
        Assert.False(db.isPurchased(isbns[0]));
        db.saveLibroComprado(isbns[0], "2000-01-01", "7");
        Assert.True(db.isPurchased(isbns[0]));
        Assert.False(db.isPurchased(isbns[1]));
        Assert.Equal("7", Assert.Single(db.getProducts()).idDetail);
        db.deleteProduct(isbns[0]);
        Assert.False(db.isPurchased(isbns[0]));
    }

    [Fact]
    public void ABookIsUpdatedOnlyByANewerVersion() {
        Sql("INSERT INTO Cuaderno (code, version) VALUES ('2_VAL', 3)");
        DBManager db = new DBManager();
        Assert.True(db.isDownloadedCuaderno("2_VAL"));
        Assert.False(db.isDownloadedCuaderno("2_EN"));
        // Only a strictly greater version asks for an update: 4 over a stored 3 does, 3 does not.
        // An edition never downloaded, 2_EN, never needs one.
        Assert.True(db.shouldUpdateCuaderno("2_VAL", 4));
        Assert.False(db.shouldUpdateCuaderno("2_VAL", 3));
        Assert.False(db.shouldUpdateCuaderno("2_EN", 4));
    }

    [Theory]
    [InlineData(1, 3, 16, 17)]
    [InlineData(2, 6, 44, 45)]
    [InlineData(2, 0, 2, 0)]
    public void UnitsAndPagesMatchBothWays(int edad, int unidad, int primera, int otra) {
        // Age 1, unit 3 starts at page 16, and page 17 maps back to unit 3; age 2, unit 6 starts
        // at 44. For age 2, page 0 maps to unit 0, whose first page is 2.
        GameState.Instance.ActiveUserAge = edad;
        IndexesScript indices = new IndexesScript();
        Assert.Equal(primera, indices.getPageForUnit(unidad));
        // The unit is read from GameState.Instance.ActiveUserUnit, where getUnitForPage stores it.
        indices.getUnitForPage(otra);
        Assert.Equal(unidad, GameState.Instance.ActiveUserUnit);
    }

    [Theory]
    [InlineData("VAL", "Eixir")]
    [InlineData("ES_VAL", "Salir")]
    [InlineData("ES_ES", "Salir")]
    [InlineData("EN", "Exit")]
    public void MessagesFollowTheEditionsLanguage(string edicion, string salir) {
        // Both ES_VAL and ES_ES give Salir, so the two codes share one language.
        GameState.Instance.ActiveUserLanguaje = edicion;
        Assert.Equal(salir, Utilities.getLocalizedMessage("salir"));
    }
}
