/*
 * Checks the undo button on small one-row levels. Moves are made with swipes, then each undo press
 * should step the player back one recorded move, along with any cube that a switcher swapped or a
 * broken cube that shattered. Pressing undo with nothing recorded leaves the player at its start
 * and savedSteps at 0.
 */
using Example;
using UnityEngine;
using Xunit;

public class UndoTests
{
    static Vector3 PlayerAt()
    {
        return GameObject.FindGameObjectWithTag("PlayerContainer").transform.position;
    }

    [Fact]
    public void UndoPutsThePlayerAndTheCubesASwitcherMovedBackOneStepAtATime()
    {
        using (Session s = new Session("level 1 9 9 Yellow\nS##WF\n"))
        {
            // Three swipes carry the player along the row past the switcher W. Two undos put it
            // back at x 1 with W and F where they began, and play goes on from there.
            s.Run("load 1", "wait 1.5", "swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 1");
            Assert.Contains("#F@#", s.Run("screen"));                         // the switcher swapped its neighbours
            s.Run("click UndoButton", "click UndoButton", "wait 0.5");
            Assert.Equal(new Vector3(1, 0.9f, 0), PlayerAt());
            Assert.Contains("#@#WF", s.Run("screen"));
            s.Run("swipe 120 -120", "wait 0.5");
            Assert.Equal(new Vector3(2, 0.9f, 0), PlayerAt());
        }
        using (Session s = new Session("level 1 9 9 Yellow\nSB##\n"))
        {
            s.Run("load 1", "wait 1.5", "swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 0.5");
            Assert.Contains("#.@#", s.Run("screen"));                         // the broken cube shattered
            // The first undo leaves Cube_1_0 hidden. Only the second, which returns the player to
            // its start, shows the broken cube again.
            s.Run("click UndoButton", "wait 0.5");
            Assert.False(Commands.Named("Cube_1_0").GetComponent<Renderer>().enabled);
            Assert.Contains("@B##", s.Run("click UndoButton", "wait 0.5", "screen"));
            Assert.True(Commands.Named("Cube_1_0").GetComponent<Renderer>().enabled);
        }
    }

    [Fact]
    public void UndoWithNothingRecordedDoesNothing()
    {
        using (Session s = new Session("level 1 9 9 Yellow\nS###\n"))
        {
            s.Run("load 1", "wait 1.5", "click UndoButton", "wait 0.5");
            Assert.Equal(new Vector3(0, 0.9f, 0), PlayerAt());
            Assert.Equal(0, UndoManager.Get().savedSteps);
            Assert.Equal(0, Host.ExceptionCount);
        }
    }
}
