/*
 * Models a card game played on a 3-by-5 grid and picks moves for a computer player. Each card's
 * state is packed into one int in cards: low byte is its position, next byte its stack order, bit
 * 16 its hidden flag. board keeps only the top card of each position. update copies the live table
 * into both arrays. doAI then runs _aithread on a worker thread, which lists moves with findMove,
 * scores them with a depth-limited minimax in AI, and reports the chosen move and a thinking time
 * through the callback. Columns 0 and 2 are the two hands; column 1 is the shared floor.
 */
using UnityEngine;
using System.Collections;

public class csRuleSpeed : csRuleBase {
    public const int HAN = 0;
    public const int CHO = 2;

    const int Empty = -1;
    const int Hidden = -2;
    /// <summary>
    /// Indexed by card type; each entry packs order &lt;&lt; 8, position, and fHidden. For example,
    /// the third card from the bottom at position 7 is (2 &lt;&lt; 8) | 7.
    /// </summary>
    private int[] cards = new int[52];
    private ArrayList banmove = new ArrayList();
    /// <summary>
    /// Per row of one column, whether a hidden card sits there. Filled as a side effect of
    /// hasHiddenCardOnHand and read by findMove right after it.
    /// </summary>
    private bool[] hashidden = new bool[5];

    private Vector3 nextMove = Vector3.zero;
    public float k1 = 1;
    public float k2 = 2, k3 = 0.5f;
    public float nLevel = 1;
    private ArrayList nextMoves = new ArrayList();
    private System.Random rand = new System.Random();
    /// <summary>
    /// One move list per search depth. Recursion at depth n only touches list n+1, so the foreach
    /// over list n stays intact. Slot 0 holds the root moves.
    /// </summary>
    private ArrayList[] _moves = new ArrayList[10];
    /// <summary>
    /// The root moves from the previous search. calcTime uses it to answer faster when the same
    /// move is picked again.
    /// </summary>
    private ArrayList lastMoves;
    private int nMyCol;
    private OnAIResult cbResult;

    public csRuleSpeed(csBoard go) {
        MAXROW = 5;
        MAXCOL = 3;
        board = new int[MAXCOL * MAXROW];
        this.go = go;
    }

    public override void reset() {
        base.reset();
        nTurn = 0;
        banmove.Clear();
    }

    private static string[] cardtype = new string[4] { "♠", "\u2665", "\u2666", "\uFE0F♣" };
    private static string[] cardName = new string[13] { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

    /// <summary>
    /// Suit is nType / 13 and rank is nType % 13, so 14 gives the second suit symbol followed by
    /// "2". Values outside 0..51, such as Empty or Hidden, come back as the number in parentheses.
    /// </summary>
    public static string GetTypeName(int nType) {
        string s = string.Empty;
        if (nType >= 0 && nType < 52) {
            s = cardtype[nType / 13] + cardName[nType % 13];
        } else {
            s = "(" + nType + ")";
        }
        return s;
    }
    public override string getPieceName(int nType) {
        return GetTypeName(nType);
    }

    public override string getPositionName(int position) {
        int c = board[position];
        if (c == Empty) return "Empty";
        if (c == Hidden) return "Hidden";

        return getPieceName(c);
    }

    public override void clone(csRuleBase dest) {
        base.clone(dest);
        // The packed card states must travel with the board, because move checks and evaluation
        // read cards rather than board alone.
        System.Array.Copy(cards, ((csRuleSpeed)dest).cards, cards.Length);
    }

    public override void update() {
        // The cards of each position are enumerated bottom to top. Each one gets its stack order,
        // and board ends up holding the last card enumerated, or Hidden if that card is face down.
        for (int i = 0; i < 15; i++) {
            board[i] = Empty;
            int nCountOnPos = 0;
            foreach (csCard c in go.cards[i]) {
                cards[c.nType] = ((nCountOnPos << 8) | c.position);

                if (!c.IsFaceUp()) {
                    cards[c.nType] |= fHidden;
                    board[i] = Hidden;
                } else {
                    board[i] = c.nType;
                }
                nCountOnPos++;
            }
        }
    }

    /// <summary>
    /// Applies a move to the simulated state, or does nothing if it is invalid. AI restores board
    /// and the moved card's entry itself afterwards.
    /// </summary>
    private void doMove(int from, int to) {
        if (isValidMove(from, to)) {
            if (from == to) {
                board[from] = getTopCard(from);
                return;
            }
            board[to] = board[from];
            // The card is counted before its own entry changes, so it lands on top. If the target
            // already holds orders 0..2, the count is 3 and the card gets order 3.
            cards[board[to]] = (countCardOnPosition(to) << 8) | to;
            // The moved card no longer lists from as its position, so this finds the card that was
            // beneath it, or Empty if none.
            board[from] = getTopCard(from);
        }
    }

    const int fHidden = 0x10000;
    const int fFloor = 0x0001;
    const int fStack = 0x0002;
    const int fAll = 0xFF;
    /// <summary>
    /// Scans every card for the highest order at the position. It returns -1 (Empty) when nothing
    /// is there, and Hidden for a face-down top card unless bOpen asks for the real type.
    /// </summary>
    private int getTopCard(int position, bool bOpen = false) {
        // find top card on position
        int lastOrder = -1;
        int nType = -1;
        for (int i = 0; i < 52; i++) {
            int order = (cards[i] >> 8) & fAll;
            int cpos = cards[i] & fAll;
            if (cpos == position && order > lastOrder) {
                lastOrder = order;
                nType = bOpen || (cards[i] & fHidden) == 0 ? i : Hidden;
            }
        }

        return nType;
    }

    /// <summary>
    /// Marks hashidden by row for column col. Position / MAXROW gives the column and position %
    /// MAXROW gives the row.
    /// </summary>
    private bool hasHiddenCardOnHand(int col) {
        int pos = 0, count = 0;
        for (int i = 0; i < 5; i++) hashidden[i] = false;

        for (int i = 0; i < 52; i++) {
            if ((cards[i] & fAll) / MAXROW == col && (cards[i] & fHidden) != 0) {
                pos = (cards[i] & fAll) % MAXROW;
                hashidden[pos] = true;
                count++;
            }
        }

        return count > 0;
    }

    private int countCardOnPosition(int position) {
        int count = 0;

        for (int i = 0; i < 52; i++) {
            if ((cards[i] & fAll) == position) count++;
        }
        return count;
    }

    /// <summary>
    /// Counts cards whose position falls in the column's five slots. For example, column 2 covers
    /// positions 10..14.
    /// </summary>
    private int countCardOnHand(int col) {
        int count = 0;

        for (int i = 0; i < 52; i++) {
            int cpos = cards[i] & fAll;
            if (cpos / MAXROW == col) count++;
        }

        return count;
    }

    /// <summary>
    /// A hidden top card may only be flipped in place (from == to). A face-up card may not move
    /// onto its own position.
    /// </summary>
    public override bool isValidMove(int from, int to) {
        if (board[from] == Empty) return false;
        if (board[from] == Hidden) {
            return from == to;
        }
        if (from == to) return false;
        if (board[to] == Empty) {
            // An empty slot only accepts a card that has another card under it (order > 0), so a
            // lone card is never shifted to an empty slot.
            return ((cards[board[from]] >> 8) & fAll) > 0;
        }

        // Only ranks are compared. Within one hand the ranks must match, so the cards stack.
        // Across columns they must be adjacent, with wrap-around: A (0) and K (12) give d == 12.
        int d = Mathf.Abs(board[from] % 13 - board[to] % 13);
        if (from / MAXROW == to / MAXROW) {
            return d == 0;
        }

        if (d == 1 || d == 12) {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Floor moves try each face-up card in the column onto positions 5 and 6, plus a flip for each
    /// hidden top card. If any floor move exists, stacking moves are not generated.
    /// </summary>
    private void findMove(int col, ArrayList moves, int fSeek) {
        int start = col * MAXROW;
        if ((fSeek & fFloor) != 0) {
            int i = start;
            for (int ii = 0; ii < MAXROW; ii++, i++) {
                if (board[i] >= 0) {
                    addMove(moves, i, 5);
                    addMove(moves, i, 6);
                }
                if (board[i] == Hidden) addMove(moves, i, i);
            }
            if (moves.Count > 0) return;
        }
        if ((fSeek & fStack) != 0 && hasHiddenCardOnHand(col)) {
            int jStart = start, j = start, topj;
            for (int ii = 0; ii < MAXROW; ii++, jStart++) {
                j = start;
                if (board[jStart] >= 0) {
                    topj = ((cards[board[jStart]] >> 8) & fAll);
                    for (int jj = 0; jj < MAXROW; jj++, j++) {
                        if (ii == jj) continue;
                        // Rearranging inside the hand is only tried while the hand still has
                        // hidden cards. A source in a row with a hidden card may go anywhere
                        // isValidMove allows. Otherwise the target must be face-up and at least as
                        // tall as the source's order.
                        if (hashidden[ii] || (!hashidden[jj] && board[j] >= 0 && topj <= ((cards[board[j]] >> 8) & fAll))) {
                            addMove(moves, jStart, j);
                        }
                    }
                }
            }
        }
    }
    private bool addMove(ArrayList moves, int from, int to) {
        if (isValidMove(from, to)) {
            // x holds get(from) for the moving piece, y the source position and z the target. A
            // hidden piece's x is resolved to its real card later, in _aithread.
            moves.Add(new Vector3(get(from), from, to));
            return true;
        }
        return false;
    }
    public float NextReactionDelay() {
        // k1 * (1 - 0.2*nLevel + [0, 0.25)). With k1 = 1 and nLevel = 1, the delay falls between
        // 0.8 and 1.05.
        return k1 * (float)(1.0 - (nLevel * 0.2) + (rand.NextDouble() * 0.25));
    }
    public float NextMoveCost() {
        // AI_TIMEFACTOR * (0.5 - 0.05*nLevel) * [0.75, 1.0). With nLevel = 1, that is 0.3375 to
        // 0.45 times the factor.
        return AI_TIMEFACTOR * (0.5f - (nLevel * 0.05f)) * (float)(0.75 + (rand.NextDouble() * 0.25));
    }
    public override void setAIparam(float k1, float k2, float k3, int nLevel) {
        this.k1 = k1; this.k2 = k2; this.k3 = k3; this.nLevel = nLevel;
        AI_DEPTH = 3;
    }
    /// <summary>
    /// Both sides start at 21 plus a bonus. Each of my face-down cards costs 1 and each face-up
    /// card costs k3; each opponent card costs 1. The result w / (w + b) rises as my hand empties.
    /// For example, 10 face-up cards with k3 = 0.5 give w = 16, and 12 opponent cards give b = 9,
    /// so the score is 0.64.
    /// </summary>
    private float evaluate(float _w = 0, float _b = 0) {
        float w = 21.0f + _w;
        float b = 21.0f + _b;
        for (int i = 0; i < 52; i++) {
            int cpos = cards[i] & fAll;
            int col = cpos / MAXROW;
            if (col == nMyCol) {
                w -= ((cards[i] & fHidden) == 0) ? k3 : 1.0f;
            }
            if (col == (2 - nMyCol)) {
                b -= 1.0f;
            }
        }
        return w / (w + b);
    }
    public override void doAI(int fromCol, OnAIResult cb) {
        // Only one search runs at a time. thinking is cleared at the end of _aithread. Passing
        // this makes p the same object as this.
        if (thinking == null) {
            nMyCol = fromCol;
            AI_TIMEFACTOR = k1;
            cbResult = cb;
            thinking = new System.Threading.Thread(_aithread);
            thinking.Start(this);
        }
    }

    private void _aithread(object param) {
        float fBestValue = 0.5f;
        csRuleSpeed p = (csRuleSpeed)param;

        // Keeps the previous turn's root moves before slot 0 is refilled, for calcTime.
        if (_moves[0] != null) lastMoves = (ArrayList)_moves[0].Clone();
        nextMoves.Clear();

        if (_moves[0] == null) _moves[0] = new ArrayList(); else _moves[0].Clear();
        findMove(p.nMyCol, _moves[0], fAll);

        if (_moves[0].Count > 0) {
            if (_moves[0].Count > 1) {
                // With several root moves, AI fills nextMoves with each move that matched or
                // raised the best value when it was examined. One of them is chosen at random.
                fBestValue = AI(p.nMyCol, 0, true);
                if (p.nextMoves.Count > 0) {
                    System.Random r = new System.Random();
                    p.nextMove = (Vector3)p.nextMoves[r.Next(0, p.nextMoves.Count)];
                }
            } else {
                p.nextMove = (Vector3)_moves[0][0];
            }
        } else {
            p.nextMove = Vector3.zero;
        }
        if (p.nextMove.x == Hidden) {
            // A flip move carries Hidden in x, so the real face-down card is reported instead,
            // using bOpen.
            p.nextMove.x = getTopCard((int)p.nextMove.y, true);
        }

        AI_TIMEFACTOR = calcTime(p.nextMove, _moves[0].Count, fBestValue);

        cbResult(p.nextMove);
        thinking = null;
    }
    private float calcTime(Vector3 m, int n, float v) {
        // Repeating a move from the previous list costs k1 / 5 and a flip costs k1. Any other move
        // costs (n*0.1 + 1) * k2; for example, 4 choices with k2 = 2 give 2.8.
        if (lastMoves != null && lastMoves.Contains(m)) return k1 / 5;
        if (m.y == m.z) return k1;
        return (n * 0.1f + 1) * k2;
    }
    /// <summary>
    /// Minimax without pruning, alternating between columns 0 and 2 via 2 - fromCol. An emptied
    /// hand returns the extreme value that the current side will not choose.
    /// </summary>
    private float AI(int fromCol, int nDepth, bool bFindMax) {
        if (_moves[nDepth] == null) _moves[nDepth] = new ArrayList();
        if (countCardOnHand(fromCol) == 0) {
            return bFindMax ? float.MaxValue : float.MinValue;
        }
        if (nDepth == AI_DEPTH) {
            return evaluate();
        }
        if (nDepth > 0) {
            _moves[nDepth].Clear();
            // Deeper plies regenerate moves. This side searches everything; the opponent is only
            // given floor moves, and only when k2 is at least 0.5, otherwise no moves at all.
            // Depth 0 reuses the list built in _aithread.
            if (fromCol == nMyCol) findMove(fromCol, _moves[nDepth], fAll);
            else if (k2 >= 0.5f) findMove(fromCol, _moves[nDepth], fFloor);
        }

        if (_moves[nDepth].Count == 0) { // Next Turn
            // A side with no move passes. This still uses up a ply, so the search stays bounded by
            // AI_DEPTH.
            return AI(2 - fromCol, nDepth + 1, !bFindMax);
        }

        float v;
        float maxValue = float.MinValue;
        float minValue = float.MaxValue;
        foreach (Vector3 m in _moves[nDepth]) {
            int key = board[(int)m.y], rkey = board[(int)m.z];
            if (key != Hidden) {
                int nSavedCard = cards[key];

                doMove((int)m.y, (int)m.z);
                v = AI(2 - fromCol, nDepth + 1, !bFindMax);

                // doMove changes board at both ends and the moved card's entry, so exactly these
                // three values are put back before the next sibling move.
                board[(int)m.y] = key; board[(int)m.z] = rkey;
                cards[key] = nSavedCard;
            } else {
                // Flips are not simulated because the face is unknown. Instead the flipping side
                // gets a 0.5 bonus in evaluate.
                if (fromCol == nMyCol)
                    v = evaluate(0.5f, 0.0f);
                else
                    v = evaluate(0.0f, 0.5f);
            }
            if (bFindMax) {
                if (v >= maxValue) {
                    if (nDepth == 0) nextMoves.Add(m);
                    maxValue = v;
                }
            } else {
                if (v <= minValue) {
                    if (nDepth == 0) nextMoves.Add(m);
                    minValue = v;
                }
            }
        }
        return bFindMax ? maxValue : minValue;
    }
}
