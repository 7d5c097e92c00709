/*
 * Analyzes Gin Rummy hands. It finds runs of three to five consecutive same-suit cards and sets of
 * same-rank cards, searches for the lowest deadwood point total, builds a best sequence of melds,
 * and works out which deadwood cards can be laid off onto an opponent's groups.
 * EnumerateAllMeldsAndSets merges the run and set enumerators, and can favor runs or sets by
 * dropping groups that overlap the other kind. ExamineMelds and ExamineSequenceMelds recurse on
 * whatever cards remain after removing each candidate group. The elements field is shared state:
 * EnumerateSequenceAllMelds clears it, ExamineSequenceMelds fills it with a tree of Element nodes,
 * and the answer is read back from that tree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.helpers
{
	public class GinRummyActions
	{
		/// <summary>
		/// A node in the search tree. meld is the group chosen at this step and previous points to
		/// the parent node, or is null for a top-level choice. next ends up as the last child
		/// added, and deadwood is the point total of the cards left after removing every group on
		/// the path from the root.
		/// </summary>
		private class Element {
			public List<Card> meld;
			public Element previous;
			public Element next;
			public int deadwood;
		}

		/// <summary>
		/// Holds every node from the latest EnumerateSequenceAllMelds call and is cleared at its
		/// start, so calls on one instance must not overlap.
		/// </summary>
		private List<Element> elements = new List<Element>();

		/// <summary>
		/// Mode 1 favors runs and mode 2 favors sets. Any other value concatenates both lists and
		/// orders them by the rank of each group's first card. A null from either enumerator, which
		/// means fewer than three cards, is skipped, so the result is then empty.
		/// </summary>
		private List<List<Card>> EnumerateAllMeldsAndSets(List<Card> hand, int sorting = 0)
		{
			if (sorting == 1) {
				return EnumerateAllMeldsByMelds (hand);
			}
			if (sorting == 2) {
				return EnumerateAllMeldsBySets (hand);
			}
			var meldsAll = EnumerateAllMelds(hand);
			var setsAll = EnumerateAllSets(hand);

			var result = new List<List<Card>>();
			if (meldsAll != null) {
				result.AddRange (meldsAll);
			}

			if (setsAll != null) {
				result.AddRange (setsAll);
			}

			return result.OrderBy(x => x[0].Rank).ToList();
		}
		
		/// <summary>
		/// Sorting in mode 1 reorders the caller's list in place, by suit and then by rank, so
		/// same-suit consecutive cards become adjacent. Windows of 3, 4 and 5 cards are then slid
		/// across it. For example, hearts 4,5,6,7 yield 4-5-6, 5-6-7 and 4-5-6-7, and a longer run
		/// appears only as its sub-windows.
		/// </summary>
		private List<List<Card>> EnumerateAllMelds(List<Card> hand)
		{
			if (hand.Count < 3) {
				return null;
			}
			
			var result = new List<List<Card>>();
			
			hand = Sorting (hand, 1);
			
			if (hand.Count >= 3) {
				// The bound hand.Count - 2 keeps hand[i + 2] in range; the 4 and 5 windows use the
				// same pattern.
				for (int i = 0; i < hand.Count - 3+1; i ++) {
					Card c1 = hand[i];
					Card c2 = hand[i + 1];
					Card c3 = hand[i + 2];
					
					if (c1.Suit==c2.Suit && c2.Suit==c3.Suit && c1.Rank+1==c2.Rank && c2.Rank+1==c3.Rank) {
						result.Add(new List<Card>(){c1,c2,c3});
					}
				}
			}
			
			
			if (hand.Count >= 4) {
				for (int i = 0; i < hand.Count - 4+1; i ++) {
					Card c1 = hand[i];
					Card c2 = hand[i + 1];
					Card c3 = hand[i + 2];
					Card c4 = hand[i + 3];
					
					if (c1.Suit==c2.Suit && c2.Suit==c3.Suit && c3.Suit==c4.Suit && c1.Rank+1==c2.Rank && c2.Rank+1==c3.Rank && c3.Rank+1==c4.Rank) {
						result.Add(new List<Card>(){c1,c2,c3,c4});
					}
				}
			}
			
			if (hand.Count >= 5) {
				for (int i = 0; i < hand.Count - 5+1; i ++) {
					Card c1 = hand[i];
					Card c2 = hand[i + 1];
					Card c3 = hand[i + 2];
					Card c4 = hand[i + 3];
					Card c5 = hand[i + 4];
					
					if (c1.Suit==c2.Suit && c2.Suit==c3.Suit && c3.Suit==c4.Suit && c4.Suit == c5.Suit && c1.Rank+1==c2.Rank && c2.Rank+1==c3.Rank && c3.Rank+1==c4.Rank && c4.Rank+1 == c5.Rank) {
						result.Add(new List<Card>(){c1,c2,c3,c4,c5});
					}
				}
			}
			return result.OrderBy(x => x[0].Rank).ToList();
		}
		
		/// <summary>
		/// Every member of a set produces the same groups again, which is why UniqSortCardGroups
		/// removes the duplicates at the end. Four-card sets are built from new Card objects, so
		/// later code compares cards by CardId rather than by reference.
		/// </summary>
		private List<List<Card>> EnumerateAllSets(List<Card> hand)
		{
			if(hand.Count < 3){
				return null;
			}
			var result = new List<List<Card>>();
			
			for(int i=0; i<hand.Count; i++) {
				// For the rank prefix, a three-character CardId keeps its first two characters and
				// any other CardId keeps its first one.
				if (Is_In_A_4set (hand, hand [i])) {
					// Four
					string substr = (hand [i].CardId.Length == 3) ? hand [i].CardId.Substring (0, 2) : hand [i].CardId.Substring (0, 1);
					List<Card> fourCards = new List<Card> () {
						new Card (substr+"d"),
						new Card (substr+"c"),
						new Card (substr+"h"),
						new Card (substr+"s")
					};
					result.Add(new List<Card>(){fourCards[0], fourCards[1], fourCards[2], fourCards[3]});
					// The four three-card subsets each leave out one suit, so the search can try
					// lending any one suit to a run.
					result.Add(new List<Card>(){fourCards[0], fourCards[1], fourCards[2]});
					result.Add(new List<Card>(){fourCards[1], fourCards[2], fourCards[3]});
					result.Add(new List<Card>(){fourCards[2], fourCards[3], fourCards[0]});
					result.Add(new List<Card>(){fourCards[3], fourCards[0], fourCards[1]});
				} else if (Is_In_A_3set (hand, hand [i])) {
					// Three
					result.Add(hand.Where (x => x.Rank == hand [i].Rank).ToList());
				}
			}
			
			return UniqSortCardGroups(result);
		}
		
		/// <summary>
		/// Takes every run, plus only those sets in which no card could also sit in a run in this
		/// hand. The result is not reordered by rank.
		/// </summary>
		private List<List<Card>> EnumerateAllMeldsByMelds(List<Card> hand)
		{
			var all = EnumerateAllMelds (hand);
			var sets = EnumerateAllSets (hand);
			
			var result = new List<List<Card>> ();
			if (all != null) {
				result.AddRange (all);
			}
			
			if (sets != null) {
				foreach(List<Card> set in sets) {
					bool add = true;
					foreach(Card c in set) {
						if (Is_In_A_Meld (hand, c)) {
							add = false;
							break;
						}
					}
					if(add){
						result.Add(set);
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// The mirror of EnumerateAllMeldsByMelds: takes every set, plus only those runs in which
		/// no card belongs to a 3-set or 4-set.
		/// </summary>
		private List<List<Card>> EnumerateAllMeldsBySets(List<Card> hand)
		{
			var all = EnumerateAllSets (hand);
			var melds = EnumerateAllMelds (hand);
			
			var result = new List<List<Card>> ();
			if (all != null) {
				result.AddRange (all);
			}
			
			if (melds != null) {
				foreach(List<Card> meld in melds) {
					bool add = true;
					foreach(Card c in meld) {
						if (Is_In_A_3set (hand, c) || Is_In_A_4set (hand, c)) {
							add = false;
							break;
						}
					}
					if(add){
						result.Add(meld);
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Each card is judged on its own, so a card that could join both a set and a run counts as
		/// non-deadwood here, even though it cannot be used in both.
		/// </summary>
		private List<Card> DeadwoodCards(List<Card> hand)
		{
			var result = new List<Card>();
			for(int i=0; i<hand.Count; i++) {
				if(!Is_In_A_3set(hand, hand[i]) && !Is_In_A_4set(hand, hand[i]) && !Is_In_A_Meld(hand, hand[i])) {
					result.Add(hand[i]);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns the hand's cards whose CardId appears in none of the given groups.
		/// </summary>
		private List<Card> DeadwoodCards(List<Card> hand, List<List<Card>> melds)
		{
			var result = new List<Card>();
			for(int i=0; i<hand.Count; i++) {
				bool add = true;
				foreach (List<Card> meld in melds) {
					if(meld.Any(x => x.CardId == hand[i].CardId)){
						add = false;
						break;
					}
				}
				if(add){
					result.Add(hand[i]);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Takes the smaller of two totals: the points of the whole hand with no groups, and the
		/// best recursive search over the cards that could belong to a group plus the points of the
		/// rest. Splitting first limits the recursion to possible group members.
		/// </summary>
		public int DeadwoodCount(List<Card> hand)
		{
			int res = Points(hand);
			List<Card> handInMelds = new List<Card>();
			List<Card> handInDeadwood = new List<Card>();
			
			for(int i=0; i<hand.Count; i++) {
				if(Is_In_A_3set(hand, hand[i]) || Is_In_A_4set(hand, hand[i]) || Is_In_A_Meld(hand, hand[i])) {
					handInMelds.Add(hand[i]);
				} else {
					handInDeadwood.Add(hand[i]);
				}
			}
			
			int mldres = ExamineMelds(handInMelds) + Points(handInDeadwood);
			
			return Mathf.Min (res, mldres);
		}
		
		/// <summary>
		/// Returns the minimum over every candidate group of the score of the remaining cards,
		/// found by removing that group's cards by CardId and recursing. Points(cards) is the
		/// fallback when no group is taken. With fewer than three cards no group can form, so their
		/// points are returned. For example, 5h 6h 7h 7s 7d compares removing the heart run, which
		/// leaves 7s 7d, with removing the set of sevens, which leaves 5h 6h.
		/// </summary>
		private int ExamineMelds(List<Card> cards, int identLevel = 0)
		{
			if(cards.Count == 0){
				return 0;
			}
			if(cards.Count < 3){
				return Points(cards);
			}
			
			List<List<Card>> melds = this.EnumerateAllMeldsAndSets(cards, 0);
			int res = Points(cards);
			
			foreach(var meld in melds){
				List<Card> other = new List<Card>();
				foreach(Card card in cards){
					
					if(!meld.Where(x => x.CardId == card.CardId).Any()){
						other.Add(card);
					}
					
				}
				
				int r = this.ExamineMelds(other, identLevel+1);
				res = Mathf.Min(res, r);
			}
			
			return res;
		}
		
		/// <summary>
		/// Each top-level group becomes a root node, and ExamineSequenceMelds grows the subtree of
		/// groups still possible in the remaining cards.
		/// </summary>
		public SequenceMelds EnumerateSequenceAllMelds(List<Card> cards, int sorting = 0)
		{
			elements.Clear ();
			
			List<List<Card>> melds = this.EnumerateAllMeldsAndSets (cards, sorting);
			foreach (var meld in melds) {
				var other = new List<Card>();
				foreach (Card card in cards) {
					if(!meld.Where(x => x.CardId == card.CardId).Any()){
						other.Add(card);
					}
				}

				Element element = new Element();
				element.meld = meld;
				element.previous = null;
				element.next = null;
				element.deadwood = Points(other);

				elements.Add(element);
				this.ExamineSequenceMelds(other, element, sorting);
				
			}

			var result = new SequenceMelds ();
			if (elements.Count > 0) {
				// Nodes with no children are complete paths. The one with the least deadwood wins,
				// with First keeping the earliest added on ties. The loop then follows previous up
				// to the root, collecting each group along the way.
				var e = elements.Where (x => x.next == null).OrderBy (x => x.deadwood).First ();
				result.deadwoodCount = e.deadwood;
				bool next = true;
				while (next) {
					result.Add (e.meld);

					if (e.previous != null) {
						e = e.previous;
					} else {
						next = false;
					}
				}
				// The walk collects groups from leaf to root, so reversing melds puts the root
				// group first.
				result.melds.Reverse ();
				Debug.Log (e.deadwood);

				result.deadwoodCards = DeadwoodCards (cards, result.melds);
			} else {
				result.deadwoodCount = Points(cards);
				result.deadwoodCards.AddRange(cards);
			}
			return result;
		}

		/// <summary>
		/// Each child records its parent in previous. Assigning parent.next on every iteration
		/// leaves it pointing to the last child, and a non-null next is only used to mark the
		/// parent as having children. Recursion ends when the remaining cards form no group.
		/// </summary>
		private void ExamineSequenceMelds(List<Card> cards, Element parent, int sorting = 0)
		{
			List<List<Card>> melds = this.EnumerateAllMeldsAndSets(cards, sorting);
			
			if(melds.Count > 0){
				foreach(var meld in melds){
					List<Card> other = new List<Card>();
					foreach(Card card in cards){
						if(!meld.Where(x => x.CardId == card.CardId).Any()){
							other.Add(card);
						}
					}

					Element element = new Element();
					element.meld = meld;
					element.previous = parent;
					element.next = null;
					element.deadwood = Points(other);

					parent.next = element;

					elements.Add(element);
					this.ExamineSequenceMelds(other, element, sorting);
					
				}
			} 
		}

		/// <summary>
		/// Adds up Card.Point for each card; an empty list scores 0.
		/// </summary>
		public int Points(List<Card> cards)
		{
			int p = 0;
			for(int i=0; i<cards.Count; i++) {
				p+=cards[i].Point;
			}
			return p;
		}
		
		/// <summary>
		/// True only when exactly one other card of the same rank and a different suit is in hand,
		/// which makes a pair.
		/// </summary>
		public bool Is_In_Probability_Set (List<Card> hand, Card c)
		{
			var cardsOf3 = hand.Where(x => x.Rank == c.Rank && x.Suit != c.Suit).ToList();
			if (cardsOf3.Any() == true) {
				if (cardsOf3.Count == 1) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// True only with exactly two such cards. The three checks are exclusive, so a member of a
		/// four-of-a-kind returns false here, and callers test Is_In_A_4set as well.
		/// </summary>
		public bool Is_In_A_3set (List<Card> hand, Card c)
		{
			var cardsOf3 = hand.Where(x => x.Rank == c.Rank && x.Suit != c.Suit).ToList();
			if (cardsOf3.Any() == true) {
				if (cardsOf3.Count == 2) {
					return true;
				}
			}
			return false;
		}
		
		public bool Is_In_A_4set (List<Card> hand, Card c)
		{
			var cardsOf3 = hand.Where(x => x.Rank == c.Rank && x.Suit != c.Suit).ToList();
			if (cardsOf3.Any() == true) {
				if (cardsOf3.Count == 3) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Checks whether the card plus two same-suit neighbors forms a run: both below it, one on
		/// each side, or both above it. Rank 1 checks only 2 and 3, and rank 13 checks only 11 and
		/// 12, so runs do not wrap around. Ranks 2 and 12 have their own branches. For example, 7h
		/// with 8h and 9h in hand matches the third general branch.
		/// </summary>
		public bool Is_In_A_Meld (List<Card> hand, Card card)
		{
			if(hand.Count < 3){
				return false;
			}
			bool result = false;
			
			if (card.Rank == 1) {
				if (hand.Any(x => x.Rank == 2 && x.Suit == card.Suit) && hand.Any(x => x.Rank == 3 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else if (card.Rank == 2) {
				if (hand.Any(x => x.Rank == 1 && x.Suit == card.Suit) && hand.Any(x => x.Rank == 3 && x.Suit == card.Suit)) {
					result = true;
				} else if (hand.Any(x => x.Rank == 3 && x.Suit == card.Suit) && hand.Any(x => x.Rank == 4 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else if (card.Rank == 13) {
				if (hand.Any(x => x.Rank == 11 && x.Suit == card.Suit) && hand.Any(x => x.Rank == 12 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else if (card.Rank == 12) {
				if (hand.Any(x => x.Rank == 11 && x.Suit == card.Suit) && hand.Any(x => x.Rank == 13 && x.Suit == card.Suit)) {
					result = true;
				} else if (hand.Any(x => x.Rank == 10 && x.Suit == card.Suit) && hand.Any(x => x.Rank == 11 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else {
				int r = card.Rank;
				if ( hand.Any(x => x.Rank == r-2 && x.Suit == card.Suit) && hand.Any(x => x.Rank == r-1 && x.Suit == card.Suit) ) {
					result = true;
				} else if (hand.Any(x => x.Rank == r-1 && x.Suit == card.Suit) && hand.Any(x => x.Rank == r+1 && x.Suit == card.Suit)) {
					result = true;
				} else if (hand.Any(x => x.Rank == r+1 && x.Suit == card.Suit) && hand.Any(x => x.Rank == r+2 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			}
			return result;
		}
		
		/// <summary>
		/// A looser form of Is_In_A_Meld: any single same-suit card one rank away counts, with
		/// ranks 1 and 13 looking only inward.
		/// </summary>
		public bool Is_In_Probability_Meld (List<Card> hand, Card card)
		{
			if(hand.Count < 2){
				return false;
			}
			bool result = false;
			
			if (card.Rank == 1) {
				if (hand.Any(x => x.Rank == 2 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else if (card.Rank == 2) {
				if (hand.Any(x => x.Rank == 1 && x.Suit == card.Suit)) {
					result = true;
				} else if (hand.Any(x => x.Rank == 3 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else if (card.Rank == 13) {
				if (hand.Any(x => x.Rank == 12 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else if (card.Rank == 12) {
				if (hand.Any(x => x.Rank == 13 && x.Suit == card.Suit)) {
					result = true;
				} else if (hand.Any(x => x.Rank == 11 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			} else {
				int r = card.Rank;
				if ( hand.Any(x => x.Rank == r-1 && x.Suit == card.Suit) ) {
					result = true;
				} else if (hand.Any(x => x.Rank == r+1 && x.Suit == card.Suit)) {
					result = true;
				} else {
					result = false;
				}
			}
			return result;
		}
		
		/// <summary>
		/// The key joins the CardIds in group order, so the same cards in a different order stay
		/// separate entries. A later duplicate replaces an earlier one, and the survivors are
		/// ordered by the rank of their first card.
		/// </summary>
		private List<List<Card>> UniqSortCardGroups(List<List<Card>> groupsToClean)
		{
			var temp = new Dictionary<string, List<Card>> ();
			for (int i=0; i<groupsToClean.Count; i++) {
				string key = string.Join (", ", groupsToClean [i].Select (x => x.CardId).ToArray ());
				temp [key] = groupsToClean [i];
			}
			
			return temp.Values.OrderBy (x => x [0].Rank).ToList ();
		}
		
		/// <summary>
		/// Cards with a suit letter other than d, c, h or s are dropped. The passed list is
		/// rewritten in hearts, spades, diamonds, clubs order, each suit ascending by rank. Mode 1
		/// returns that same list. Other modes return a new list ordered by rank, and the stable
		/// OrderBy keeps suit order within a rank.
		/// </summary>
		public List<Card> Sorting (List<Card> cards, int sortingMode = 1)
		{
			var diamonds = cards.Where(x => x.Suit == "d").OrderBy(x => x.Rank).ToList();
			var clubs    = cards.Where(x => x.Suit == "c").OrderBy(x => x.Rank).ToList();
			var hearts   = cards.Where(x => x.Suit == "h").OrderBy(x => x.Rank).ToList();
			var spades   = cards.Where(x => x.Suit == "s").OrderBy(x => x.Rank).ToList();
			
			cards.Clear();
			
			cards.AddRange(hearts);
			cards.AddRange(spades);
			cards.AddRange(diamonds);
			cards.AddRange(clubs);
			
			if (sortingMode == 1) {
				return cards;
			}
			return cards.OrderBy(x => x.Rank).ToList();
		}

		/// <summary>
		/// Removes from layoffHand its deadwood cards whose rank matches one of knockingHand's
		/// sets, then extends knockingHand's runs at either end. The runs are fresh lists and grow
		/// as cards attach, and the second pass lets a card that fit only after another attached be
		/// laid off. For example, with run 4-5-6s and deadwood 2s before 3s, pass one attaches 3s
		/// and pass two attaches 2s.
		/// </summary>
		private List<Card> ProcessLayoff(List<Card> knockingHand, List<Card> layoffHand)
		{
			var deadwood = this.DeadwoodCards(layoffHand);
			List<List<Card>> sets = this.EnumerateAllSets (knockingHand);
			List<List<Card>> melds = this.EnumerateAllMelds (knockingHand);

			foreach(Card deadwoodCard in deadwood){
				foreach(var set in sets){
					if(set[0].Rank == deadwoodCard.Rank){
						layoffHand.Remove(deadwoodCard);
					}
				}
			}

			for (int i = 0; i < 2; i ++) {
				foreach(Card deadwoodCard in deadwood){
					foreach(var meld in melds){
						if(meld[0].Suit == deadwoodCard.Suit){
							if(deadwoodCard.Rank == meld[0].Rank - 1){
								layoffHand.Remove (deadwoodCard);
								meld.Insert (0, deadwoodCard);
							} else if(deadwoodCard.Rank == meld[meld.Count - 1].Rank + 1){
								layoffHand.Remove (deadwoodCard);
								meld.Add (deadwoodCard);
							}
						}
					}
				}
			}

			return layoffHand;
		}

		/// <summary>
		/// Groups whose first two ranks are equal are treated as sets and the rest as runs. Each
		/// group is copied first, so inserting laid-off cards does not change the caller's melds.
		/// The result lists the CardId of each card that can be laid off, at most once, using the
		/// same set-rank match and two-pass run extension as the private overload.
		/// </summary>
		public List<string> ProcessLayoff(List<List<Card>> melds, List<Card> deadwoodCards)
		{
			var result = new List<string>();
			List<List<Card>> sets = new List<List<Card>>();
			List<List<Card>> meldsList = new List<List<Card>>();

			List<Card> st = null;
			foreach (var meld in melds) {
				if(meld[0].Rank == meld[1].Rank){
					st = new List<Card>();
					st.AddRange(meld);
					sets.Add(st);
				} else {
					st = new List<Card>();
					st.AddRange(meld);
					meldsList.Add(st);
				}
			}

			foreach(Card deadwoodCard in deadwoodCards){
				foreach(var set in sets){
					if(set[0].Rank == deadwoodCard.Rank && result.IndexOf(deadwoodCard.CardId) == -1){
						result.Add(deadwoodCard.CardId);
					}
				}
			}
			
			for (int i = 0; i < 2; i ++) {
				foreach(Card deadwoodCard in deadwoodCards){
					foreach(var meld in meldsList){
						if(meld[0].Suit == deadwoodCard.Suit){
							if(deadwoodCard.Rank == meld[0].Rank - 1){
								if(result.IndexOf(deadwoodCard.CardId) == -1) {
									result.Add (deadwoodCard.CardId);
									meld.Insert (0, deadwoodCard);
								}
							} else if(deadwoodCard.Rank == meld[meld.Count - 1].Rank + 1 && result.IndexOf(deadwoodCard.CardId) == -1){
									result.Add (deadwoodCard.CardId);
									meld.Add (deadwoodCard);
							}
						}
					}
				}
			}
			
			return result;
		}
	}
}
