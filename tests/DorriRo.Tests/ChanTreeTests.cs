/*
 * Tests for the patrol and user tree view models, the group lookup, the saving and sharing of
 * patrol groups and tours through ChannelDal, and the fetching of an image over HTTP. xUnit
 * creates a new instance for each test, so the constructor loads the test data before every test.
 * Tests that write through ChannelDal check the result by calling Read again, and one test reloads
 * ChannelCache from that result. The IDs and counts they expect are those of the loaded data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DorriRo.Control.ChanTree;
using DorriRo.Control.ChanTree.ViewModel;
using DorriRo.Core.Commands;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Dal;
using DorriRo.Model.Video;
using Xunit;

namespace DorriRo.Tests
{
    public class ChanTreeTests
    {
        public ChanTreeTests()
        {
            // Expected IDs such as the new group's 4 assume the state loaded here, not whatever
            // earlier tests wrote.
            TestData.LoadCopy();
        }

        /// <summary>
        /// Own group A holding group B (holding C) and a tour, and another user's group.
        /// </summary>
        private static List<GroupTurn> PatrolTree()
        {
            var c = new GroupTurn { ID = 13, Name = "C", UserID = 1 };
            var b = new GroupTurn { ID = 12, Name = "B", UserID = 1, ChildGroup = new List<GroupTurn> { c } };
            // TreeType 1 marks T as a tour. Both pickers leave it out, so only A, B and C are
            // listed.
            var tour = new GroupTurn { ID = 14, Name = "T", UserID = 1, TreeType = 1 };
            var a = new GroupTurn { ID = 11, Name = "A", UserID = 1, ChildGroup = new List<GroupTurn> { b, tour } };
            // X belongs to UserID 2, and both tests expect it to be left out of the pickers.
            return new List<GroupTurn> { a, new GroupTurn { ID = 15, Name = "X", UserID = 2 } };
        }

        [Fact]
        public void GroupPickerListsTheUsersGroupsByDepthAndPreselectsTheParent()
        {
            var model = new TurnGroupInfoViewModel();
            model.SetTurnNodesInfo(PatrolTree());
            model.SetSelectItem(12);
            // Each level of depth adds two dashes to the shown name: A is at depth 0, B at 1 gives
            // "--B", and C at 2 gives "----C".
            Assert.Equal(new[] { "A", "--B", "----C" }, model.TurnNodes.Select(t => t.Name));
            Assert.Equal("--B", model.SelectTurn.Name);
        }

        [Fact]
        public void TourPickerListsTheUsersGroupsByDepthAndPreselectsTheGroup()
        {
            var model = new TurnGroupSortViewModel();
            model.SetTurnNodesInfo(PatrolTree());
            model.SetSelectItem(13);
            // Nodes come depth first, so the order 11, 12, 13 follows the nesting A, B, C.
            Assert.Equal(new[] { 11, 12, 13 }, model.TurnNodes.Select(t => t.ID));
            Assert.Equal("----C", model.SelectTurn.Name);
        }

        [Fact]
        public void FindGroupForGroupIDFindsANestedGroup()
        {
            // The walk over ListGroup must return the very object the cache returns for nested
            // group 23873. An unknown ID gives null.
            Assert.Same(ChannelCache.FindChanGroupByGroupId(23873), ChannelTreeCommandMethod.FindGroupForGroupID(ChannelCache.ListGroup, 23873));
            Assert.Null(ChannelTreeCommandMethod.FindGroupForGroupID(ChannelCache.ListGroup, 999));
        }

        [Fact]
        public void UserSearchKeepsOnlyMatchingUsersAndLeavesTheSourceTree()
        {
            var model = new UserTreeViewModel();
            model.Load(UserCache.ListOrganization, true);
            // A second Load replaces the roots of the first.
            model.Load(UserCache.ListOrganization, true);
            // The search keeps the path down to the matching users only: the root keeps no users
            // of its own, and its one child keeps the single match.
            model.SearchText = "值班";
            model.SearchCommand.Execute(new CommandDataContext { Parameter = "SearchChan" });
            OrganizationInfo root = model.TreeNodes.Single();
            Assert.Empty(root.UserList);
            Assert.Equal("值班员", root.ChildOrg.Single().UserList.Single().Name);
            // The cached tree still holds both users and its one child organisation, so the search
            // filtered copies and left UserCache.ListOrganization as it was.
            Assert.Equal(2, UserCache.ListOrganization[0].UserList.Count + UserCache.ListOrganization[0].ChildOrg.Single().UserList.Count);
            Assert.Single(UserCache.ListOrganization[0].ChildOrg);
        }

        [Fact]
        public void CheckingAnOrganisationChecksEveryUserUnderIt()
        {
            var model = new UserTreeViewModel();
            model.Load(UserCache.ListOrganization, true);
            OrganizationInfo root = model.TreeNodes.Single();
            // Checking the root cascades down, checking the child organisation and every user. The
            // names are sorted because their order is not asserted.
            root.SetChildCheck(true, root);
            Assert.Equal(new[] { "admin", "operator" }, model.GetCheckedUser().Select(u => u.User_Name).OrderBy(n => n));
            Assert.True(root.ChildOrg.Single().IsChecked);
        }

        [Fact]
        public void SaveGroupTurnAddsUnderANewIdAndUpdatesByIdInTheDataFile()
        {
            var group = new GroupTurn { Name = "新目录", ParentID = 1, UserID = 1 };
            Assert.True(ChannelDal.Instance.SaveGroupTurn(group));
            // A group with no ID is added. The file starts with three entries (four after this
            // add), and the new group gets ID 4.
            Assert.Equal(4, group.ID);
            var tour = ChannelCache.ListGroupTurn[0].ChildGroup.Single();
            tour.Interval = 30;
            // A group with an existing ID is updated in place, so the count stays at 4 and
            // Interval 30 is stored.
            Assert.True(ChannelDal.Instance.SaveGroupTurn(tour));
            // An ID that is not in the file is not inserted, and the save returns false.
            Assert.False(ChannelDal.Instance.SaveGroupTurn(new GroupTurn { ID = 99 }));
            var saved = ChannelDal.Instance.Read().GroupTurns;
            Assert.Equal("新目录", saved.Single(t => t.ID == 4).Name);
            Assert.Equal(30, saved.Single(t => t.ID == tour.ID).Interval);
            Assert.Equal(4, saved.Count);
        }

        [Fact]
        public void ShareGroupTurnCopiesTheGroupAndItsToursToOtherUsersOnly()
        {
            // User 1 in the target list gets no copy. Only user 2 does. An unknown group (99)
            // makes the call return false.
            Assert.True(ChannelDal.Instance.ShareGroupTurn(1, new List<int> { 1, 2 }));
            Assert.False(ChannelDal.Instance.ShareGroupTurn(99, new List<int> { 2 }));
            var copies = ChannelDal.Instance.Read().GroupTurns.Where(t => t.ID > 3).ToList();
            Assert.Equal(new[] { "日常巡逻", "东门轮巡" }, copies.Select(t => t.Name));
            Assert.All(copies, t => Assert.Equal(2, t.UserID));
            // The copied group lands at the root (ParentID 0), and the copied tour points at the
            // copy's new ID, not at the original group.
            Assert.Equal(0, copies[0].ParentID);
            Assert.Equal(copies[0].ID, copies[1].ParentID);
        }

        [Fact]
        public void TourCamerasAreSavedInTheirOrderReadBackAndShared()
        {
            var tour = ChannelCache.ListGroupTurn[0].ChildGroup.Single();
            Assert.Equal(new[] { 101, 102 }, tour.ChannelNode.Select(c => c.ChanID));
            tour.ChannelNode = new List<ChannelInfo> { ChannelCache.FindChanInfoById(103), ChannelCache.FindChanInfoById(101) };
            // The new camera order is 103 then 101. It must survive the save, a full ChannelCache
            // reload from Read, and the share, where the copy's ChanIDs keep that same order.
            Assert.True(ChannelDal.Instance.SaveGroupTurn(tour));
            ChannelCache.Load(ChannelDal.Instance.Read());
            Assert.Equal(new[] { "高点全景", "东门枪机" }, ChannelCache.ListGroupTurn[0].ChildGroup.Single().ChannelNode.Select(c => c.ChanName));
            Assert.True(ChannelDal.Instance.ShareGroupTurn(1, new List<int> { 2 }));
            Assert.Equal(new[] { 103, 101 }, ChannelDal.Instance.Read().GroupTurns.Single(t => t.UserID == 2 && t.TreeType == 1).ChanIDs);
        }

        [Fact]
        public void GetImageFromResponseReturnsTheBodyOrNullOnAnError()
        {
            string prefix = TestData.FreeLoopbackPrefix();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // The listener answers exactly two requests, one for each call below: /snap.jpg
                // gets three bytes, and any other path gets a 404.
                Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = listener.GetContext();
                        if (context.Request.Url.AbsolutePath == "/snap.jpg")
                        {
                            context.Response.OutputStream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                        }
                        else
                        {
                            context.Response.StatusCode = 404;
                        }
                        context.Response.Close();
                    }
                });
                Assert.Equal(new byte[] { 1, 2, 3 }, WebAPIDal.Instance.GetImageFromResponse(prefix + "snap.jpg", null));
                // An error status gives null instead of throwing. The using block stops the
                // listener afterwards.
                Assert.Null(WebAPIDal.Instance.GetImageFromResponse(prefix + "none.jpg", null));
            }
        }
    }
}
