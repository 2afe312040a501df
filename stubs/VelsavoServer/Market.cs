// Stand-in for the back end's marketplace handlers: listings, item details, purchases, bids, seller ratings and the sell wizard.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace VelsavoServer
{
	public partial class Api
	{
		/// <summary>Where a listing ships: its targets by name (a country is left out when a place in it is named); null for worldwide.</summary>
		string Ships(Listing l)
		{
			var at = S.locations.Where(x => l.targets.Contains((long)x["LocationID"])).ToList();
			var names = at.Where(x => (int)x["Type"] > 1 || !at.Any(y => (int)y["Type"] > 1 && (long)y["CountryLocationID"] == (long)x["LocationID"])).Select(x => (string)x["LocationName"]);
			return at.Count == 0 ? null : string.Join("; ", names);
		}

		internal JObject Provide(Listing l, User v)
		{
			var seller = U(l.seller);
			var top = l.bids.OrderByDescending(b => b.amount).FirstOrDefault();
			var fb = S.feedback.Where(f => f.seller == l.seller).ToList();
			var left = l.auction && l.ends > DateTime.UtcNow ? l.ends - DateTime.UtcNow : TimeSpan.Zero;
			var next = top == null ? l.price : top.amount + 1;
			var sponsor = l.created.AddDays(l.sponsorDays) - DateTime.UtcNow;
			var ships = Ships(l);
			return JObject.FromObject(new {
				success = true, listingID = l.id, EncodedListingID = l.id.ToString(), isAuction = l.auction, auctionID = l.auction ? l.id : 0, listingType = l.group == "Service" ? 3 : 2,
				photos = l.photos.Select(PhotoOf).Select(p => new { Height = p.h, Width = p.w, ImageUrl = PhotoUrl(p.id) }),
				uniqueBids = l.bids.OrderByDescending(b => b.amount).Select(b => new { AuctionBidAmount = b.amount, AuctionBidID = b.id, AuctionID = l.id, CreateDate = b.date, UserNo = b.user }),
				liveVersion = l.version, ListingVersionID = l.version, remainingTime = left, AuctionRemaingTime = left, hasRemainingSupply = l.quantity > 0,
				leadingBidderName = top == null ? null : U(top.user).name, userIsHighBidder = v != null && top?.user == v.number,
				ProductName = l.name, AuthorName = seller.name, AuthorProfilePhoto = PhotoUrl(seller.photo), AuthorFeedbackScore = fb.Count(f => f.rating >= 4) - fb.Count(f => f.rating <= 2),
				AuthorPositivePercentage = fb.Count == 0 ? 100 : 100 * fb.Count(f => f.rating >= 4) / fb.Count, ProductPrice = l.Current, ProposedPrice = l.Current, ProposedPricePostRebate = l.Current, PreviousPrice = l.Current, sponsorDuration = sponsor > TimeSpan.Zero ? sponsor : TimeSpan.Zero, ShippingPrice = l.shipping,
				ProductQuantity = l.quantity, ShippingDetails = (l.shipping == 0 ? "Free shipping" : "Shipping " + l.shipping.ToString("0.00")) + (ships == null ? " worldwide" : " to " + ships), ListingCategory = l.category,
				ListingDescription = l.description, ListingNotes = l.notes, NotesToBuyer = l.notes, TargetedLocationLabel = ships ?? "Worldwide", ListingTypeDisplayName = l.auction ? "Auction" : "Fixed price",
				AuctionTimeRemainderHTML = !l.auction ? null : left > TimeSpan.Zero ? left.Days + "d " + left.Hours + "h left" : "Auction ended",
				NextBid = next, NextBidCueText = l.auction ? "Enter " + next.ToString("0.00") + " or more" : null, RootSellerUserNo = l.seller, OwnerUserNo = l.seller,
				RootSellerUserInfo = Info(seller, v), FundsAvailable = v == null ? 0 : Balance(v)
			});
		}

		bool Open(Listing l) => l.quantity > 0 && (!l.auction || l.ends > DateTime.UtcNow);

		/// <summary>category "promoting": open listings of others; "sharing": listings whose stories the member shared; otherwise the member's own dealings (selling, bought, bid on).</summary>
		public object MarketPlaceHandler(Req r)
		{
			var u = U(r.Int("user")) ?? r.User;
			if (u == null)
				return Fail(NotSignedIn);
			var list = (r["category"] == "promoting" ? S.listings.Where(l => l.seller != u.number && Open(l))
				: r["category"] == "sharing" ? S.listings.Where(l => S.stories.Any(s => s.user == u.number && s.type == 20 && StoryOf(s.quoted)?.listing == l.id))
				: S.listings.Where(l => l.seller == u.number || l.buyers.Contains(u.number) || l.bids.Any(b => b.user == u.number))).OrderByDescending(l => l.created).ToList();
			int size = r.Int("pageSize") > 0 ? r.Int("pageSize") : 20, skip = r.Int("skip");
			return new {
				success = true, items = list.Skip(skip).Take(size).Select(l => new { Name = l.name, Description = l.description, ListPrice = l.Current, EncodedListingID = l.id.ToString(), PrimaryPhotoURL = PhotoUrl(l.photos.FirstOrDefault()), PhotoUrl = PhotoUrl(l.photos.FirstOrDefault()) }),
				nextAddress = list.Count > skip + size ? Base + "MarketPlaceHandler.ashx?pageSize=" + size + "&user=" + u.number + "&category=" + r["category"] + "&skip=" + (skip + size) : null
			};
		}

		/// <summary>A refused bid or purchase: the item as it stands, with purchaseSuccess false and the reason.</summary>
		JObject Refuse(Listing l, User u, string message)
		{
			var o = Provide(l, u);
			o["success"] = false;
			o["purchaseSuccess"] = false;
			o["priceAccepted"] = false;
			o["errorMessage"] = message;
			return o;
		}

		/// <summary>Item details; with purchase=1 a purchase at PreviousPrice, or with auction a bid of PreviousPrice.</summary>
		public object MarketPlaceItemHandler(Req r)
		{
			var l = ListingOf(r.Long("listing"));
			var u = r.User;
			if (l == null)
				return Fail("This listing is no longer available.");
			if (r["purchase"] != "1")
				return Provide(l, u);
			if (u == null)
				return Refuse(l, u, NotSignedIn);
			if (l.seller == u.number)
				return Refuse(l, u, "You cannot buy your own listing.");
			if (!Open(l))
				return Refuse(l, u, l.auction ? "This auction has ended." : "This item is sold out.");
			var amount = r.Dec("PreviousPrice");
			JObject o;
			if (!string.IsNullOrEmpty(r["auction"])) {
				if (Limits(u, 3).Value<bool>("ActionReachLimit"))
					return Refuse(l, u, "You have reached today's limit of bids.");
				var top = l.bids.OrderByDescending(b => b.amount).FirstOrDefault();
				if (amount < (top == null ? l.price : top.amount + 1))
					return Refuse(l, u, "Your bid must be at least " + (top == null ? l.price : top.amount + 1).ToString("0.00") + ".");
				if (amount > Balance(u))
					return Refuse(l, u, "Your balance is too low for this bid.");
				l.bids.Add(new Bid { id = (int)S.NextId(), user = u.number, amount = amount, date = DateTime.UtcNow });
				Notify(U(l.seller), u, 34, 41, 33, l.id, null);
				if (top != null)
					Notify(U(top.user), u, 34, 42, 33, l.id, null);
				S.stories.Add(new Story { id = S.NextId(), user = u.number, type = 84, date = DateTime.UtcNow, listing = l.id });
				o = Provide(l, u);
				o["EnteredBidText"] = amount.ToString("0.00");
				o["purchaseSuccess"] = true;
			} else {
				if (amount != l.Current || (r.Long("PreviousVersionCode") != 0 && r.Long("PreviousVersionCode") != l.version))
					return Refuse(l, u, "The price has changed to " + l.Current.ToString("0.00") + ".");
				var total = l.Current + l.shipping;
				if (total > Balance(u))
					return Refuse(l, u, "Your balance is too low for this purchase.");
				var now = DateTime.UtcNow;
				S.transactions.Add(new Txn { id = S.NextId(), user = u.number, amount = -total, description = "Purchase: " + l.name, explanation = "purchase:" + l.id, date = now });
				S.transactions.Add(new Txn { id = S.NextId(), user = l.seller, amount = total, description = "Sale: " + l.name, explanation = "sale:" + l.id, date = now });
				l.quantity--;
				l.buyers.Add(u.number);
				Notify(U(l.seller), u, 33, 46, 31, l.id, null);
				S.stories.Add(new Story { id = S.NextId(), user = u.number, type = 72, date = now, listing = l.id });
				o = Provide(l, u);
				o["purchaseSuccess"] = true;
				o["PayAmount"] = total;
				o["SuccessPurchaseTransactionID"] = S.transactions.Last().id.ToString();
			}
			o["priceAccepted"] = true;
			o["fbreferrer"] = r["fbreferrer"];
			return o;
		}

		/// <summary>A 1-5 rating as the app's ProvidePurchaseReputationRating: Positive, Neutral or Negative.</summary>
		static string Class(Feedback f) => f.rating >= 4 ? "Positive" : f.rating == 3 ? "Neutral" : "Negative";
		static readonly string[] Classes = { "Positive", "Neutral", "Negative" };

		/// <summary>Per class (positive, neutral, negative): counts, average rating and share; counts in the last month, half year and year; feedback in pages of 10.</summary>
		public object SellerRatingHandler(Req r)
		{
			var all = S.feedback.Where(f => f.seller == r.Int("user")).OrderByDescending(f => f.date).ToList();
			int skip = r.Int("skip"), size = 10;
			var page = all.Skip(skip).Take(size).ToList();
			var by = Classes.Select(c => all.Where(f => Class(f) == c).ToList()).ToList();
			Dictionary<string, int> Since(int days) => Classes.ToDictionary(c => c, c => all.Count(f => Class(f) == c && f.date > DateTime.UtcNow.AddDays(-days)));
			return new {
				success = true, newSellerFeedbackLimit = 5, detailRatingHiddenLimit = 3, ratingQuantity = by.Select(b => b.Count), categoryRatingAverage = by.Select(b => b.Count == 0 ? 0 : b.Average(f => f.rating)),
				categoryRatingPercentage = by.Select(b => all.Count == 0 ? 0 : 100 * b.Count / all.Count), reputationMonth = Since(30), reputationHalfYear = Since(182), reputationYear = Since(365),
				comments = page.Select(f => new { CommentatorRole = 2, CommentatorUserNumber = f.buyer, EnteredCommentary = f.text, EnteredReputationRating = Class(f), FeedbackTime = f.date, ProvidePurchaseFeedbackID = f.id, ProvidePurchaseTransactionID = f.id }),
				ProductNameList = page.Select(f => ListingOf(f.listing)?.name ?? ""), PaidPriceList = page.Select(f => f.price), EncodedListingIDList = page.Select(f => f.listing.ToString()),
				CommentsNextPageAddress = all.Count > skip + size ? "?user=" + r["user"] + "&skip=" + (skip + size) : null
			};
		}

		public object ProductListingDefaultHandler(Req r) => S.listingDefaults;
		public object ProductListingCategories(Req r) => new { success = true, hierarchy = S.listingCategories[r["categoryGroup"] ?? "Product"] ?? S.listingCategories["Product"], S.durations };

		static readonly string[] LocationTypes = { "", "Country", "State", "City", "PostalCode" };

		/// <summary>type: a name of LocationTypes or its number; empty for any.</summary>
		public object ProductListingShippingLocationAutoComplete(Req r)
		{
			int type = Array.IndexOf(LocationTypes, r["type"] ?? "") is int t && t >= 0 ? t : r.Int("type");
			return new {
				success = true, suggestions = S.locations.Where(l => ((string)l["LocationName"]).Contains(r["query"] ?? "", StringComparison.OrdinalIgnoreCase)
					&& (type == 0 || (int)l["Type"] == type) && (r.Int("countryId") == 0 || (int)l["CountryLocationID"] == r.Int("countryId")))
			};
		}

		public object ProductListingPhotoUpload(Req r)
		{
			if (r.User == null || !r.Files.TryGetValue("photoFile", out var bytes) || Size(bytes) == null)
				return Fail(r.User == null ? NotSignedIn : "No photo was received.");
			var p = AddPhoto(r.User, bytes, "Listing photo");
			return new { success = true, urlTemplate = PhotoUrl(p.id), widthTemplate = p.w.ToString(), heightTemplate = p.h.ToString(), storageLocation = p.id.ToString() };
		}

		/// <summary>The number a label starts with ("15 days" is 15), else 0.</summary>
		static int Lead(string label) => int.TryParse(label?.Split(' ')[0], out var n) ? n : 0;

		public object ProductListing(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			var l = ListingOf(r.Long("listingID"));
			if (l != null && l.seller != u.number)
				return Fail("You can only edit your own listings.");
			if (string.IsNullOrWhiteSpace(r["itemName"]))
				return Fail("Please give the item a name.");
			if (r.Dec("price") <= 0)
				return Fail("Please enter a price.");
			if (!string.Equals(r["terms"], "true", StringComparison.OrdinalIgnoreCase))
				return Fail("Please accept the terms of sale.");
			if (l == null) {
				if (Limits(u, 2).Value<bool>("ActionReachLimit"))
					return Fail("You have reached today's limit of listings.");
				S.listings.Add(l = new Listing { id = (int)S.NextId(), seller = u.number, created = DateTime.UtcNow });
			}
			l.name = r["itemName"];
			l.description = r["itemDescription"];
			l.category = (string)S.listingCategories.Descendants().OfType<JObject>().FirstOrDefault(c => (int?)c["CategoryID"] == r.Int("category"))?["Name"] ?? r["category"];
			l.group = r["listingType"] == "Service" ? "Service" : "Product";
			l.auction = r["saleType"] == "Auction";
			l.price = r.Dec("price");
			l.reserve = r.Dec("reservePrice");
			l.shipping = r.Dec("shippingCost");
			l.quantity = Math.Max(1, r.Int("quantity"));
			l.notes = r["sellerNotes"];
			l.sponsorDays = string.Equals(r["sponsoringAllowed"], "true", StringComparison.OrdinalIgnoreCase) ? Lead(r["sponsorDurationDays"]) : 0;
			l.location = u.Get("publicAddress") ?? u.location;
			l.targets = r["targetLocation"] != "country" ? new List<long>() : new[] { "targetCountry", "targetState", "targetCity", "targetPostalCode" }.SelectMany(r.All).Select(x => long.TryParse(x, out var id) ? id : 0).Where(id => id != 0).ToList();
			l.ends = l.created.AddDays(Lead(S.durations.GetValueOrDefault(r.Int("duration"))) is int days && days > 0 ? days : 7);
			l.photos = Enumerable.Range(0, 4).Select(i => r.Long("photoStorageLocation" + i)).Where(id => PhotoOf(id) != null).ToList();
			l.version++;
			if (!S.stories.Any(s => s.listing == l.id))
				S.stories.Add(new Story { id = S.NextId(), user = u.number, type = l.auction ? 80 : 64, date = DateTime.UtcNow, listing = l.id });
			return new { success = true, listingID = l.id };
		}
	}
}
