/*
 * Drives the game with typed commands and checks what it shows: each set's picture menu and the
 * slider's bands of puzzle sizes. It also checks the sides and scatter of new pieces, placing
 * pieces up to the finish, and saving a puzzle and continuing it after a restart. The Edges
 * filter, saved keys and the rewarded-video prompt on every tenth release are checked last.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
    static readonly string[] setNames = { "Nature", "Animal", "Cat", "Dog", "Easter", "Castle", "Dragon", "Forest", "Horse", "Ocean", "Phantasy",
        "Flower", "Christmas", "Owl", "Music", "Love", "Fairy", "Storm", "Food", "Abstract", "Anime", "Autumn", "Car", "City", "Halloween" };

    [Fact]
    public void EverySetButtonFillsTheMenuWithItsPictures()
    {
        Transform list = Find("ButtonParent").transform;
        foreach (string set in setNames)
        {
            Play("click " + set);
            Assert.Equal(12, list.childCount);
            for (int i = 0; i < 12; i++)
            {
                Transform picture = list.GetChild(i);
                Assert.Equal("Picture" + i, picture.name);
                Assert.Equal(set + i + "Icon", picture.GetChild(0).GetComponent<Image>().sprite.name);
                // Only pictures 10 and 11 have a second child besides the icon.
                Assert.Equal(i < 10 ? 1 : 2, picture.childCount);
            }
            Assert.Equal(set, UnityEngine.Object.FindObjectOfType<AssetsScript>().importedSet.name);
        }

        var rect = (RectTransform)list;
        Play("click Anime");
        // The list's lower offset follows the set: -7200 after Anime and -4550 after Abstract.
        Assert.Equal(-7200, rect.offsetMin.y);
        Play("click Abstract");
        Assert.Equal(-4550, rect.offsetMin.y);
    }

    [Fact]
    public void PickingAPictureOpensTheDifficultyPanelWhoseSliderSetsTheSize()
    {
        Play("click Cat", "click Picture5");
        Assert.Equal("Cat5", SpriteGenerator.selectedImage);
        Assert.Null(Find("Continue"));
        Assert.Equal("9", Find("Pieces").GetComponent<Text>().text);

        Play("slide 60");
        // A value of 60 falls in the band from 55 to 69.5, which gives side 8 and 64 pieces.
        Assert.Equal(8, SpriteGenerator.dificult);
        Assert.Equal("64", Find("Pieces").GetComponent<Text>().text);

        // With a saved size of 3 for Cat5, Continue shows after a restart at the starting 3 by 3.
        // It hides on another picture or at slider 13, which is a 4 by 4.
        PlayerPrefs.SetInt("Cat5LastDiff", 3);
        Restart();
        Play("click Cat", "click Picture5");
        Assert.NotNull(Find("Continue"));
        Play("click Picture6");
        Assert.Null(Find("Continue"));
        Play("click Picture5", "slide 13");
        Assert.Null(Find("Continue"));
    }

    [Fact]
    public void SliderBandsGiveSidesThreeToFifteen()
    {
        Play("click Nature", "click Picture0");
        // Each entry starts a band, and band b gives side b + 3, so 9 gives 3 and 210 gives 15.
        float[] bandStarts = { 9, 13, 22, 32, 42, 55, 70, 90, 110, 130, 150, 180, 210 };
        for (int band = 0; band < bandStarts.Length; band++)
        {
            // Both ends of each band are tried: its start, and half a unit below the next start,
            // with 225 ending the last band.
            foreach (float value in new[] { bandStarts[band], (band + 1 < bandStarts.Length ? bandStarts[band + 1] : 225.5f) - 0.5f })
            {
                Play(FormattableString.Invariant($"slide {value}"));
                Assert.Equal(band + 3, SpriteGenerator.dificult);
                Assert.Equal(((band + 3) * (band + 3)).ToString(), Find("Pieces").GetComponent<Text>().text);
            }
        }
    }

    [Fact]
    public void NewPuzzleHasInterlockingPiecesScatteredOnTheLines()
    {
        StartPuzzle(22, rotation: true);

        DragScript[] pieces = Pieces();
        Assert.Equal(25, pieces.Length);
        for (int row = 0; row < 5; row++)
        {
            for (int col = 0; col < 5; col++)
            {
                string sides = pieces[row * 5 + col].name;
                Assert.Equal(col == 0, sides[0] == 'R');
                Assert.Equal(col == 4, sides[1] == 'R');
                Assert.Equal(row == 4, sides[2] == 'R');
                Assert.Equal(row == 0, sides[3] == 'R');
                if (col > 0)
                    Assert.Equal(Opposite(pieces[row * 5 + col - 1].name[1]), sides[0]);
                if (row > 0)
                    Assert.Equal(Opposite(pieces[(row - 1) * 5 + col].name[2]), sides[3]);
                Assert.Equal(sides.Contains('R') ? "Edge" : "Untagged", pieces[row * 5 + col].tag);
            }
        }
        Assert.All(pieces, piece => Assert.Contains(piece.transform.position.y, new[] { 2.4f, -2.1f }));
        // With rotation on, every turn is a multiple of 90 and at least one piece starts turned.
        Assert.All(pieces, piece => Assert.Equal(0, Turn(piece) % 90));
        Assert.Contains(pieces, piece => Turn(piece) != 0);
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.Equal(0.5f, Find("Background").transform.localScale.x, 4);
        Assert.Equal("Nature3", Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Nature3", Find("PieceGenerator").GetComponent<PieceGenerator>().sourceMat.mainTexture.name);

        // Picking the picture again gives 3 by 3, and the second Rotation click leaves all 9
        // pieces upright.
        Play("click Back", "click Picture3", "click Rotation", "click NewPuzzle");
        Assert.Equal(9, Pieces().Length);
        Assert.All(Pieces(), piece => Assert.Equal(0, Turn(piece)));
    }

    static char Opposite(char side) => side == 'I' ? 'U' : 'I';

    [Fact]
    public void PlacingEveryPieceFinishesThePuzzleOnlyAtTheLast()
    {
        StartPuzzle(9, rotation: false);
        DragScript[] pieces = Pieces();

        // A drop 0.3 units off target plays both drag sounds without placing the piece; with
        // rotation off, the tap leaves it upright.
        string missed = Play(FormattableString.Invariant($"drag 0 {pieces[0].targetPos.x + 0.3f} {pieces[0].targetPos.y}"), "tap 0");
        Assert.Contains("plays BeginDrag", missed);
        Assert.Contains("plays EndDrag", missed);
        Assert.DoesNotContain("PieceInPlace", missed);
        Assert.Equal(0, Turn(pieces[0]));

        for (int i = 0; i < pieces.Length; i++)
        {
            string sounds = Place(i);
            Assert.Contains("plays PieceInPlace", sounds);
            Assert.True(Placed(pieces[i]));
            Assert.Equal(pieces[i].targetPos, (Vector2)pieces[i].transform.position);
            Assert.Equal(i == pieces.Length - 1, sounds.Contains("plays PuzzleDone"));
        }
    }

    [Fact]
    public void LeavingSavesThePuzzleWhichContinuesAfterARestart()
    {
        StartPuzzle(9, rotation: true);
        DragScript[] pieces = Pieces();
        DragScript turned = pieces.First(piece => Turn(piece) != 0);
        int turn = Turn(turned);
        Play("tap " + Array.IndexOf(pieces, turned));
        Assert.Equal((turn + 90) % 360, Turn(turned));
        Place(0);
        Place(1);
        // Sets the turns to 180, 270, 0, 90 and so on, so that each of the four turns goes through
        // the save.
        for (int i = 2; i < pieces.Length; i++)
            pieces[i].transform.eulerAngles = new Vector3(0, 0, 90 * (i % 4));
        var saved = pieces.Select(piece => (piece.name, piece.mFilter.mesh.vertices, position: (Vector2)piece.transform.position, turn: Turn(piece))).ToArray();

        Play("click Back");
        Assert.Empty(Pieces());
        Restart();
        Play("click Nature", "click Picture3");
        // Continue needs the saved rotation and size: it appears once Rotation is on and hides at
        // slider 13.
        Assert.Null(Find("Continue"));
        Play("click Rotation");
        Assert.NotNull(Find("Continue"));
        Play("slide 13");
        Assert.Null(Find("Continue"));
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma, so continuing under it checks that the save
        // reads back whatever the culture is.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Play("slide 9", "click Continue");
        CultureInfo.CurrentCulture = culture;

        pieces = Pieces();
        Assert.Equal(saved.Select(piece => piece.name), pieces.Select(piece => piece.name));
        for (int i = 0; i < pieces.Length; i++)
        {
            Assert.Equal(saved[i].vertices, pieces[i].mFilter.mesh.vertices);
            Assert.Equal(saved[i].position.x, pieces[i].transform.position.x, 2);
            Assert.Equal(saved[i].position.y, pieces[i].transform.position.y, 2);
            Assert.Equal(saved[i].turn, Turn(pieces[i]));
            // Only the two pieces placed before leaving come back placed.
            Assert.Equal(i < 2, Placed(pieces[i]));
        }
        for (int i = 2; i < pieces.Length; i++)
            Assert.Equal(i == pieces.Length - 1, Place(i).Contains("plays PuzzleDone"));
    }

    [Fact]
    public void EdgesButtonHidesInnerPiecesAndBringsThemBack()
    {
        StartPuzzle(13, rotation: false);

        Play("click Edges");
        // A 4 by 4 puzzle has 12 border pieces, and the second click shows all 16 again.
        Assert.Equal(12, Pieces().Count(piece => piece.gameObject.activeSelf));
        Assert.All(Pieces().Where(piece => piece.gameObject.activeSelf), piece => Assert.Equal("Edge", piece.tag));
        Play("click Edges");
        Assert.Equal(16, Pieces().Count(piece => piece.gameObject.activeSelf));
    }

    [Fact]
    public void SavedKeysAreShownAtStart()
    {
        PlayerPrefs.SetInt("keys", 7);
        Restart();
        Assert.Contains("text Keys: 7", Play("show"));
    }

    [Fact]
    public void EveryTenthReleaseShowsGetGemsOnlyWhenAVideoIsReady()
    {
        StartPuzzle(9, rotation: false);
        for (int i = 0; i < 10; i++)
            Play("tap 0");
        Assert.Null(Find("GetGemsPuzzle"));

        RewardedVideo.SetReady(true);
        // The release count carries on: 19 releases show nothing, and the 20th shows the prompt.
        for (int i = 0; i < 9; i++)
            Play("tap 0");
        Assert.Null(Find("GetGemsPuzzle"));
        Play("tap 0");
        Assert.NotNull(Find("GetGemsPuzzle"));
    }
}
