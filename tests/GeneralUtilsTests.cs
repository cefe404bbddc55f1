/*
 * Checks two helpers: the bool-array string form used in saves, and turning on a whole object
 * tree.
 */
using UnityEngine;
using Xunit;

public class GeneralUtilsTests : GameTestBase
{
    [Fact]
    public void BoolArraysRoundTripThroughTheirSavedString()
    {
        string saved = GeneralUtilsScript.boolArrayIntoString(new[] { true, false, true });
        Assert.Equal("101", saved);
        // Characters other than '1', including '0' and 'x', read back as false, so "10x" becomes
        // true, false, false.
        Assert.Equal(new[] { true, false, false }, GeneralUtilsScript.stringIntoBoolArray("10x"));
    }

    [Fact]
    public void ActivateChildrenSetsEveryDescendant()
    {
        var root = new GameObject("root");
        var child = new GameObject("child");
        child.transform.SetParent(root.transform);
        // The child is turned off on its own, so the test shows the helper reaches objects below
        // the one it is given.
        child.SetActive(false);
        GeneralUtilsScript.ActivateChildren(root, true);
        Assert.True(child.activeInHierarchy);
    }
}
