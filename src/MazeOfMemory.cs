/*
 * Models the memory maze as a 9x9 grid where tiles sit on even row and column indices and the odd
 * cells between them are passages (nonzero) or walls (0). Each move steps two cells in one
 * direction and checks both. Hitting a wall fires crashEvent, resets the position and recolours
 * the start tile. A clean move fires moveEvent with the new row and column, and UnlockEvent when
 * it lands on goalTile. Tiles subscribe to draw the path, and Maze subscribes to count crashes and
 * open the drawer.
 */
using System;
using UnityEngine;

public class MazeOfMemory : MonoBehaviour
{
    public AudioSource mazeMoveAudioSource;

    public event Action UnlockEvent;
    public Action<int, int> moveEvent;
    public Action crashEvent;

    public Tile startTile;
    public Tile goalTile;

    int startColumn = 0; //열
    /// <summary>
    /// The start is the bottom-left tile, maze[8,0].
    /// </summary>
    int startRow = 8; //행

    /// <summary>
    /// Indexed as [row, column]. MoveUp from (8,0) checks maze[7,0]=1 and maze[6,0]=16 and ends on
    /// (6,0). MoveRight from (8,0) hits maze[8,1]=0 and crashes.
    /// </summary>
    public int[,] maze = new int[,]
    {
        {31,1,32,1,33,1,34,0,35 },
        {1,1,1,1,0,1,0,1,1 },
        {26,1,27,0,28,1,29,0,30 },
        {1,1,0,1,1,1,1,1,1 },
        {21,0,22,1,23,0,24,1,25 },
        {0,1,1,1,0,1,0,1,0 },
        {16,1,17,0,18,1,19,1,20 },
        {1,1,0,1,1,1,1,1,1 },
        {11,0,12,1,13,1,14,1,15 }
    };

    public int currentColumn; //열
    public int currentRow; //행

    void Awake()
    {
        currentColumn = startColumn;
        currentRow = startRow;
    }

    void Start()
    {
        // Done in Start so the start tile's own Awake has already cached its Image.
        startTile.tileImage.color = startTile.changeColor;
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (Input.GetKeyDown(KeyCode.DownArrow))
                MoveDown();

            if (Input.GetKeyDown(KeyCode.UpArrow))
                MoveUp();

            if (Input.GetKeyDown(KeyCode.LeftArrow))
                MoveLeft();

            if (Input.GetKeyDown(KeyCode.RightArrow))
                MoveRight();
        }
    }

    public void MoveLeft()
    {
        mazeMoveAudioSource.Play();

        // The move sound plays before this check, so it still plays after the maze is solved, even
        // though no move happens.
        if (Singleton<CloseUpSceneMgr>.Instance.mazeOfMemoryIsOpen) return;

        for(int i = 0; i < 2; i++)
        {
            currentColumn--;
            // Clamping at the edge lands both steps on the border tile, which is nonzero, so
            // pushing against the outer edge is not a crash. At column 0, MoveLeft reports (row,
            // 0) again through moveEvent.
            if (currentColumn < 0) currentColumn = 0;

            if(maze[currentRow, currentColumn] == 0)
            {
                // crashEvent runs before the recolouring, so every tile first returns to its
                // original colour and then the start tile is marked as the current position.
                crashEvent();
                startTile.tileImage.color = startTile.changeColor;
                currentColumn = startColumn;
                currentRow = startRow;
                return;
            }
        }

        // moveEvent and UnlockEvent are invoked without a null check, so a subscriber must be
        // attached before any move reaches this point.
        moveEvent(currentRow, currentColumn);

        if (goalTile.row == currentRow && goalTile.col == currentColumn)
        {
            UnlockEvent();
        }
    }

    public void MoveRight()
    {
        mazeMoveAudioSource.Play();

        if (Singleton<CloseUpSceneMgr>.Instance.mazeOfMemoryIsOpen) return;

        for (int i = 0; i < 2; i++)
        {
            currentColumn++;
            // Same two-step check as MoveLeft, clamped at column 8.
            if (currentColumn > 8) currentColumn = 8;

            if (maze[currentRow, currentColumn] == 0)
            {
                crashEvent();
                startTile.tileImage.color = startTile.changeColor;
                currentColumn = startColumn;
                currentRow = startRow;
                return;
            }
        }

        moveEvent(currentRow, currentColumn);

        if (goalTile.row == currentRow && goalTile.col == currentColumn)
        {
            UnlockEvent();
        }
    }

    public void MoveUp()
    {
        mazeMoveAudioSource.Play();

        if (Singleton<CloseUpSceneMgr>.Instance.mazeOfMemoryIsOpen) return;

        for (int i = 0; i < 2; i++)
        {
            currentRow--;
            // Same two-step check, clamped at row 0.
            if (currentRow < 0) currentRow = 0;

            if (maze[currentRow, currentColumn] == 0)
            {
                crashEvent();
                startTile.tileImage.color = startTile.changeColor;
                currentColumn = startColumn;
                currentRow = startRow;
                return;
            }
        }

        moveEvent(currentRow, currentColumn);

        if (goalTile.row == currentRow && goalTile.col == currentColumn)
        {
            UnlockEvent();
        }
    }

    public void MoveDown()
    {
        mazeMoveAudioSource.Play();

        if (Singleton<CloseUpSceneMgr>.Instance.mazeOfMemoryIsOpen) return;

        for (int i = 0; i < 2; i++)
        {
            currentRow++;
            // Same two-step check, clamped at row 8, the start row.
            if (currentRow > 8) currentRow = 8;

            if (maze[currentRow, currentColumn] == 0)
            {
                crashEvent();
                startTile.tileImage.color = startTile.changeColor;
                currentColumn = startColumn;
                currentRow = startRow;
                return;
            }
        }

        moveEvent(currentRow, currentColumn);

        if (goalTile.row == currentRow && goalTile.col == currentColumn)
        {
            UnlockEvent();
        }
    }
}
