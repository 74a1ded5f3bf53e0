/*
 * Bridges Microsoft Teams to the queue controller passed in as IQueueController, acting either as
 * a presence-only Status plug-in or as a Pbx plug-in that also mirrors directory groups, as the
 * configuration row selects. The constructor registers a PlugInEntry and starts background work:
 * Sync polls Microsoft Graph for users, groups and presence, SyncUserPhotos downloads profile
 * photos, and CreateApplicationFile writes Teams app zip packages. Sync fills the shared
 * concurrent dictionaries, and SyncUserPhotos reads the photo subscriptions Sync adds. Dispose
 * unregisters the entry and cancels the shared token that ends both polling loops. The remaining
 * interface methods return fixed results and do nothing else.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Azure.Core;
using Azure.Identity;

using ICSharpCode.SharpZipLib.Zip;

using Microsoft.Graph;
using Microsoft.Graph.Communications.GetPresencesByUserId;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Users;
using Microsoft.Win32;

using PlugInInterface;
using PlugInInterface.Enums;

using SharedExtensions;

using Gurock.SmartInspect;

using GuidExtensions = TeamsPlugIn.GuidExtensions;
using Group = Microsoft.Graph.Models.Group;
using Level = Gurock.SmartInspect.Level;
using GroupType = PlugInInterface.Enums.GroupType;

using Properties = TeamsPlugIn.Properties;

namespace TeamsPlugin
{
	/// <summary>
	/// Implements both plug-in interfaces in one class; the role comes only from the Type column of
	/// the configuration row, and Entry.Type then steers every branch in the sync, photo and
	/// packaging code.
	/// </summary>
	public class PlugIn : IStatusPlugIn, IPBXPlugIn
	{
		// Basic Settings
		private readonly Session Tracing;
		/// <summary>
		/// Receives registrations, errors, user and group properties and user states; every write
		/// back to the host goes through it, tagged with Entry.
		/// </summary>
		private readonly IQueueController Instance;

		/// <summary>
		/// Read only by the constructor; its columns are cast directly, so a missing column or a
		/// value of another type throws and ends the constructor in its catch block.
		/// </summary>
		private readonly DataRow Configuration;

		// Entry
		public PlugInEntry Entry { get; }

		// Plug-In Settings
		public string Host = string.Empty;
		/// <summary>
		/// Tenant, client ID and the credential fields below feed the Graph credentials that Sync
		/// and SyncUserPhotos each build; an empty Secret selects username and password login
		/// instead of the client secret.
		/// </summary>
		public string TenantId = string.Empty;
		public string ClientId = string.Empty;
		public string UserName = string.Empty;
		public string Password = string.Empty;
		public string Secret = string.Empty;

		// Microsoft Graph API
		public ConcurrentDictionary<string, string> UserIDToMailAddress = new ConcurrentDictionary<string, string>();
		/// <summary>
		/// Mail lookups, filled only in Status mode and only for users whose mail attribute is set;
		/// the presence loop uses the ID-keyed map to address a user by mail address.
		/// </summary>
		public ConcurrentDictionary<string, string> UserNameToMailAddress = new ConcurrentDictionary<string, string>();
		/// <summary>
		/// Every listed user, keyed by Graph object ID and by display name; a later user with the
		/// same display name replaces an earlier one in the name-keyed map.
		/// </summary>
		public ConcurrentDictionary<string, User> UserIDToUser = new ConcurrentDictionary<string, User>();
		public ConcurrentDictionary<string, User> UserNameToUser = new ConcurrentDictionary<string, User>();
		/// <summary>
		/// Latest Presence per user from the most recent poll, keyed by object ID and by display
		/// name; the mail-keyed map below is filled only in Status mode.
		/// </summary>
		public ConcurrentDictionary<string, Presence> UserIDToPresence = new ConcurrentDictionary<string, Presence>();
		public ConcurrentDictionary<string, Presence> UserNameToPresence = new ConcurrentDictionary<string, Presence>();
		public ConcurrentDictionary<string, Presence> UserMailAddressToPresence = new ConcurrentDictionary<string, Presence>();
		/// <summary>
		/// Keys are the object IDs whose presence is polled; the value is stored as
		/// UserStateUnavailable when subscribing and is only tested for presence of the key, never
		/// sent to the controller.
		/// </summary>
		public ConcurrentDictionary<string, UserStateEx> UserPresenceSubscription = new ConcurrentDictionary<string, UserStateEx>();
		/// <summary>
		/// Object IDs mapped to the User whose photo the photo task downloads; the user refresh in
		/// Sync does not clear it, so entries stay until the Status presence path removes them.
		/// </summary>
		public ConcurrentDictionary<string, User> UserPhotoSubscription = new ConcurrentDictionary<string, User>();
		/// <summary>
		/// Directory groups whose members are mirrored in Pbx mode, keyed by display name;
		/// role-suffixed virtual groups are included alongside base groups.
		/// </summary>
		public ConcurrentDictionary<string, Group> GroupSubscription = new ConcurrentDictionary<string, Group>();
		/// <summary>
		/// Members per group display name from the latest membership fetch; each fetch replaces a
		/// group's list with a new one before filling it.
		/// </summary>
		public ConcurrentDictionary<string, List<User>> GroupNameToUsers = new ConcurrentDictionary<string, List<User>>();

		// Sharing
		private readonly CancellationTokenSource CancellationTokenSource;
		/// <summary>
		/// Taken from CancellationTokenSource so both loops and every Graph call see the
		/// cancellation that Dispose triggers.
		/// </summary>
		private readonly CancellationToken CancellationToken;

		/// <summary>
		/// Reads the configuration row, builds and registers the Entry for the configured role and,
		/// when registration is licensed, starts the polling and packaging tasks without awaiting
		/// them. An exception while reading the row or registering, such as a Token that is not a
		/// GUID, is logged and no task is started.
		/// </summary>
		public PlugIn(IQueueController instance, Session session, DataRow configuration)
		{
			// Setup Tracing
			Instance = instance;
			Tracing = session;
			Configuration = configuration;
			CancellationTokenSource = new CancellationTokenSource();
			CancellationToken = CancellationTokenSource.Token;

			// Paired with LeaveThread in the finally block, so the trace scope closes on early
			// returns and on exceptions alike.
			Tracing.EnterThread(Level.Message, nameof(PlugIn) + "::" + "Constructor");
			try
			{
				// Log some debugging
				Tracing.LogObject(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "System OS information", Environment.OSVersion);
				Tracing.LogString(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "System OS version", Environment.OSVersion.VersionString);
				Tracing.LogArray(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Application domain assemblies", AppDomain.CurrentDomain.GetAssemblies());
				Tracing.LogString(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Plug-In location", System.Reflection.Assembly.GetExecutingAssembly().Location);
				Tracing.LogString(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Plug-In version", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
				Tracing.LogString(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Plug-In file version", FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion);

				Tracing.LogObject(Level.Verbose, nameof(PlugIn) + "::" + "Constructor" + ":" + "Instance", Instance);
				Tracing.LogObject(Level.Verbose, nameof(PlugIn) + "::" + "Constructor" + ":" + "Tracing", Tracing);
				Tracing.LogObject(Level.Verbose, nameof(PlugIn) + "::" + "Constructor" + ":" + "Configuration", Configuration);       

					// Exit if not matching type
				if ((string)Configuration["Vendor"] != "Microsoft" || !((string)Configuration["Type"]).IsOneOf("Status", "Pbx"))
				{
					// Rows for another vendor or for a type other than Status or Pbx leave Entry
					// null, register nothing and start no tasks.
					Tracing.LogMessage(nameof(PlugIn) + "::" + "Constructor" + ":" + "Plug-In configuration doesn't match plug-in, ignoring...");

					return;
				}

					// Status plug-in configured
				if ((string)Configuration["Type"] == "Status")
				{
					// Status role: presence only, not persistent, with the sync switches taken
					// from Option1 to Option5; users are later addressed by mail address.
					Tracing.LogObject(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Configuration found (State)", Configuration);

					Host = (string)Configuration["Host"];
					TenantId = (string)Configuration["Tenant"];
					ClientId = (string)Configuration["ID"];
					UserName = (string)Configuration["UserName"];
					Password = (string)Configuration["Password"];
					Secret = (string)Configuration["Secret"];

						// Create a new plugin entry for State
					Entry = new PlugInEntry()
					{
						Identifier = new Guid((string)Configuration["Token"]),
						Status = this,
						Source = (string)Configuration["Name"],
						SourceType = "Teams-Status",
						Color = Color.CornflowerBlue,
						HueColor = "6495ED",
						Type = PlugInType.Status,
						Persistent = false,
						LicenseRequired = true,
						LicenseType = PlugInLicenseType.PerUniqueUser | PlugInLicenseType.PerUniqueGroup,
						SyncCalls = (bool)Configuration["Option5"],
						SyncAway = (bool)Configuration["Option1"],
						SyncDoNotDisturb = (bool)Configuration["Option2"],
						SyncStatusText = (bool)Configuration["Option3"],
						SyncPhotos = (bool)Configuration["Option4"],
						IgnoreAwayForRouting = true,
						IgnoreDoNotDisturbForRouting = true,
						Reachable = TriState.Intermediate
					};

						// Register plugin
					Tracing.LogObject(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Registering plug-in", this);
					// When the controller answers NotLicensed, error ERR:00219 is raised and the
					// constructor returns before any task starts; any other result clears that
					// error.
					if (Instance.Register(Entry) == RESULT.NotLicensed)
					{
						Instance.AddError("ERR:00219", null, 0, Entry.SourceType);
						return;
					}
					else
					{
						Instance.RemoveError("ERR:00219");
					}

						// Start synchronization task for the user presences
					_ = Task.Run(Sync);

						// Start synchronization task for the user photos
					_ = Task.Run(SyncUserPhotos);

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.Status, "Swyx"));

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.Admin, "Swyx"));

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.Operator, "Swyx"));

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.SkillMatrix, "Swyx"));
				}

					// Pbx plug-in configured
				if ((string)Configuration["Type"] == "Pbx")
				{
					// Pbx role: persistent entry that also carries the trunk group, number prefix
					// and routing-record flag; of the sync switches only Option4 (photos) is read
					// here, and users are later addressed by display name.
					Tracing.LogObject(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Configuration found (PBX)", Configuration);

					Host = (string)Configuration["Host"];
					TenantId = (string)Configuration["Tenant"];
					ClientId = (string)Configuration["ID"];
					UserName = (string)Configuration["UserName"];
					Password = (string)Configuration["Password"];
					Secret = (string)Configuration["Secret"];

						// Create a new plugin entry for Pbx
					Entry = new PlugInEntry()
					{
						Identifier = new Guid((string)Configuration["Token"]),
						Status = this,
						Source = (string)Configuration["Name"],
						SourceType = "Teams-PBX",
						TrunkGroupName = (string)Configuration["TrunkGroupName"],
						NumberPrefix = (string)Configuration["NumberPrefix"],
						CreateRoutingRecord = (bool)Configuration["CreateRoutingRecord"],
						Color = Color.CornflowerBlue,
						HueColor = "6495ED",
						Type = PlugInType.Pbx,
						Persistent = true,
						LicenseRequired = true,
						LicenseType = PlugInLicenseType.PerUniqueUser | PlugInLicenseType.PerUniqueGroup,
						SyncPhotos = (bool)Configuration["Option4"],
						Reachable = TriState.Intermediate
					};

						// Register plugin
					Tracing.LogObject(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Registering plug-in", Entry);
					// Same licence gate and error code as in the Status branch.
					if (Instance.Register(Entry) == RESULT.NotLicensed)
					{
						Instance.AddError("ERR:00219", null, 0, Entry.SourceType);
						return;
					}
					else
					{
						Instance.RemoveError("ERR:00219");
					}

						// Start synchronization task for the user presences
					_ = Task.Run(Sync);

						// Start synchronization task for the user photos
					_ = Task.Run(SyncUserPhotos);

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.Pbx, "Teams"));

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.Admin, "Teams"));

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.Operator, "Teams"));

						// Start application creation task
					_ = Task.Run(() => CreateApplicationFile(PlugInType.SkillMatrix, "Teams"));
				}
			}
			catch (Exception Ex)
			{
				// The failure is only logged, so the host still gets a constructed object whose
				// Entry may be null or unregistered.
				Tracing.LogException(nameof(PlugIn) + "::" + "Constructor", Ex);
			}
			finally
			{
				Tracing.LeaveThread(Level.Message, nameof(PlugIn) + "::" + "Constructor");
			}
		}

		/// <summary>
		/// Runs on its own task: each pass makes sure a Graph client exists, refreshes users and
		/// groups when the countdown reaches zero, then polls presence for every subscribed ID and
		/// pushes mapped states to the controller. A failure in any stage disposes the client,
		/// forces a full refresh after the next successful login, waits 10 seconds and starts the
		/// next pass; the loop ends only when the token is cancelled.
		/// </summary>
		public async Task Sync()
		{
			// Entry is set before this runs, because the constructor starts the task only after
			// creating and registering it.
			Tracing.EnterThread(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync));

			// Countdown in loop passes until the next user and group refresh; starting at 1 makes
			// the first pass refresh, since it is decremented to 0 before the test.
			int UsersAndGroupsRefreshInterval = 1;

			// Local to this task; SyncUserPhotos builds its own client, so the two loops fail and
			// reconnect independently.
			GraphServiceClient GraphServiceClient = null;

			Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Plug-in up and running...", Entry);
			// Each pass first re-reads the hue colour and BusyAsDoNotDisturb from the registry
			// with the current value as fallback and writes them straight back, so both settings
			// exist under their keys and edits apply from the next pass. Cancellation is checked
			// only here; a cancelled Graph call throws inside a stage and goes through that
			// stage's catch and 10-second wait before this check stops the loop.
			while (true)
			{
					// Check for cancellation request
				if (CancellationToken.IsCancellationRequested == true)
				{
					Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Stopping processing...", Entry);

					break;
				}

					// Fetch optional settings
				Entry.HueColor = (string)(Registry32.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\valdaNo\\Call Queue Controller for SwyxWare\\Devices\\Philips Hue\\Colors", "TeamsColor", Entry.HueColor) ?? Entry.HueColor);

					// Store optional settings
				Registry32.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\valdaNo\\Call Queue Controller for SwyxWare\\Devices\\Philips Hue\\Colors", "TeamsColor", Entry.HueColor, RegistryValueKind.String);

					// Fetch optional settings
				int BusyAsDoNotDisturb = (int)(Registry32.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\valdaNo\\Call Queue Controller for SwyxWare\\Devices\\Microsoft Teams", "BusyAsDoNotDisturb", 0) ?? 0);

					// Store optional settings
				Registry32.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\valdaNo\\Call Queue Controller for SwyxWare\\Devices\\Microsoft Teams", "BusyAsDoNotDisturb", BusyAsDoNotDisturb, RegistryValueKind.DWord);

					// Check if Graph service was initialized
				if (GraphServiceClient == null)
				{
						// Try and create API request client
					try
					{
						// The client is built only when none exists; every stage's catch sets it
						// to null, so a fresh login happens after any failure.
						Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Creating graph client service:" + TenantId + " " + "ClientId:" + ClientId);

							// All scopes
						List<string> Scopes = new List<string>() { "https://graph.microsoft.com/.default" };

							// Check if secret was specified
						if (string.IsNullOrEmpty(Secret) == false)
						{
							// A non-empty Secret selects the app-only client-secret flow; the
							// .default scope then requests whatever application permissions the
							// app registration has been granted.
							Tracing.LogString(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Creating graph client using secret", Secret.Left(3));

								// Secured login
							ClientSecretCredentialOptions Options = new ClientSecretCredentialOptions()
							{
								AuthorityHost = AzureAuthorityHosts.AzurePublicCloud
							};

								// Create credentials
							ClientSecretCredential Credentials = new ClientSecretCredential(TenantId, ClientId, Secret, Options);

							GraphServiceClient = new GraphServiceClient(Credentials, Scopes);
							Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Graph client service created", GraphServiceClient);
						}
						else
						{
							// Without a secret the username and password flow signs in as
							// UserName, so calls run with that account's delegated permissions.
							Tracing.LogString(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Creating graph client using username and password", UserName);

								// Unsecured login
							UsernamePasswordCredentialOptions Options = new UsernamePasswordCredentialOptions()
							{
								AuthorityHost = AzureAuthorityHosts.AzurePublicCloud
							};

								// Create credentials
							UsernamePasswordCredential Credentials = new UsernamePasswordCredential(UserName, Password, TenantId, ClientId, Options);

							GraphServiceClient = new GraphServiceClient(Credentials, Scopes);
							Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Graph client service created", GraphServiceClient);
						}

							// Do internal refresh now
						UsersAndGroupsRefreshInterval = 1;
					}
					catch (Exception Ex)
					{
						// Reachable becomes False only when client creation fails; failures in the
						// later stages use Intermediate instead.
						Tracing.LogException(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Error while connecting to Microsoft Graph, waiting for 10 seconds...", Ex);
						Entry.Reachable = TriState.False;
						Entry.Exception = Ex;
						GraphServiceClient?.Dispose();
						GraphServiceClient = null;

						// Resetting the countdown makes the first successful pass after
						// reconnecting reload users and groups.
						UsersAndGroupsRefreshInterval = 1;

						Thread.Sleep(10000);

						continue;
					}
				}

					// Do processing as long "GraphServiceClient" is valid
				if (GraphServiceClient != null)
				{
						// Try and get user and group list
					try
					{ 
						// Worked countdown: starting at 1, this pass decrements to 0 and
						// refreshes, the reset below sets 600, and the next refresh comes 600
						// passes later; each pass sleeps at least one second, so refreshes are at
						// least ten minutes apart.
						UsersAndGroupsRefreshInterval--;
						if (UsersAndGroupsRefreshInterval == 0)
						{
							// Clearing first drops users, presence and subscriptions for accounts
							// no longer listed; the photo subscription, the group membership lists
							// and the mail-keyed presence map are not cleared here.
							UserIDToUser.Clear();
							UserIDToMailAddress.Clear();
							UserIDToPresence.Clear();
							UserNameToUser.Clear();
							UserNameToMailAddress.Clear();
							UserNameToPresence.Clear();
							UserPresenceSubscription.Clear();
							GroupSubscription.Clear();

							Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Getting user list");

							// Only these six attributes are requested; Mail, BusinessPhones and
							// City are what the group sync and presence mapping read later, and
							// other User properties stay null.
							UserCollectionResponse Users = await GraphServiceClient.Users.GetAsync(RequestConfiguration => {RequestConfiguration.QueryParameters.Select = new string[] { "id", "displayName", "accountEnabled", "mail", "businessPhones", "city" };}, CancellationToken);

							// The callback runs for each user across all result pages; returning
							// true tells the iterator to continue to the next item and page.
							PageIterator<User, UserCollectionResponse> PageIterator = PageIterator<User, UserCollectionResponse>.CreatePageIterator(GraphServiceClient, Users, User =>
							{
								Tracing.LogObject(Level.Debug, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User found:" + User.DisplayName + " " + "Mail:" + User.Mail, User);

									// Store User
								UserIDToUser[User.Id] = User;
								UserNameToUser[User.DisplayName] = User;

									// Store mail address mapping for status plug-in
								if (Entry.Type == PlugInType.Status)
								{
									// In Status mode only users with a mail attribute are
									// subscribed, because the controller addresses Status users by
									// mail address; TryAdd leaves an existing subscription as it
									// is.
									if (string.IsNullOrEmpty(User.Mail) == false)
									{
										UserIDToMailAddress[User.Id] = User.Mail;
										UserNameToMailAddress[User.DisplayName] = User.Mail;

											// Subscribe user
										UserPresenceSubscription.TryAdd(User.Id, UserStateEx.UserStateUnavailable);
										UserPhotoSubscription.TryAdd(User.Id, User);
									}
								}

								return true;
							});

							await PageIterator.IterateAsync(CancellationToken);

								// Get groups only for PBX
							if (Entry.Type == PlugInType.Pbx)
							{
								Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Getting group list");

								// Runs only in Pbx mode; groups are listed with default attributes
								// and paged the same way as users.
								GroupCollectionResponse Groups = await GraphServiceClient.Groups.GetAsync(null, CancellationToken);

								PageIterator<Group, GroupCollectionResponse> GroupPageIterator = PageIterator<Group, GroupCollectionResponse>.CreatePageIterator(GraphServiceClient, Groups, Group =>
								{
									Tracing.LogObject(Level.Debug, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Group found:" + Group.DisplayName, Group);

									// A directory group whose name already carries one of these
									// four role suffixes is treated as virtual: it is subscribed
									// so its members are mirrored, but no database group or
									// derived groups are created for it. The suffixes (logged off)
									// and (sorted) are not part of this test.
									bool Subscribe = false;
									if (Group.DisplayName.Contains("(logon control)", StringComparison.OrdinalIgnoreCase))
									{ 
										Subscribe = true;
									}
									if (Group.DisplayName.Contains("(supervisor)", StringComparison.OrdinalIgnoreCase))
									{
										Subscribe = true;
									}
									if (Group.DisplayName.Contains("(view only)", StringComparison.OrdinalIgnoreCase))
									{
										Subscribe = true;
									}
									if (Group.DisplayName.Contains("(view restricted)", StringComparison.OrdinalIgnoreCase))
									{
										Subscribe = true;
									}

										// This is only a virtual group
									if (Subscribe == true)
									{
										GroupSubscription[Group.DisplayName] = Group;

										return true;
									}

										// Store Group database entry
									RESULT Result = Instance.SetGroupProperty(Group.DisplayName ?? "", "ID", new Guid(Group.Id).ToString("D") + "_0", Entry);
									if (Result.IsOneOf(RESULT.Created, RESULT.AlreadyExists) == true)
									{
										Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Group " + Group.DisplayName + " " + (Result == RESULT.Created ? "added" : "already exists"), Group);

										GroupSubscription[Group.DisplayName] = Group;

											// Create additional group database entries
										Instance.SetGroupProperty(Group.DisplayName + " (logged off)", "ID", new Guid(Group.Id).ToString("D") + "_1", Entry);
										Instance.SetGroupProperty(Group.DisplayName + " (logon control)", "ID", new Guid(Group.Id).ToString("D") + "_2", Entry);
										Instance.SetGroupProperty(Group.DisplayName + " (sorted)", "ID", new Guid(Group.Id).ToString("D") + "_3", Entry);
										Instance.SetGroupProperty(Group.DisplayName + " (supervisor)", "ID", new Guid(Group.Id).ToString("D") + "_4", Entry);
										Instance.SetGroupProperty(Group.DisplayName + " (view only)", "ID", new Guid(Group.Id).ToString("D") + "_5", Entry);
										Instance.SetGroupProperty(Group.DisplayName + " (view restricted)", "ID", new Guid(Group.Id).ToString("D") + "_6", Entry);

											// Virtual Number Prefix for Operator Board
										Instance.SetGroupProperty(Group.DisplayName, "VirtualNumberPrefix", Entry.NumberPrefix, Entry);
									}

									return true;
								});

								await GroupPageIterator.IterateAsync(CancellationToken);

								Tracing.LogDictionary(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Groups subscriptions", GroupSubscription);

								Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Getting group memberships");
								// Members are fetched for every subscribed group, base and
								// virtual, one group at a time.
								foreach (Group Group in GroupSubscription.Values)
								{
									// The list is created before the fetch, so a group with no
									// user members ends with an empty list and every stored member
									// is removed from it below.
									GroupNameToUsers[Group.DisplayName] = new List<User>();

									DirectoryObjectCollectionResponse Members = await GraphServiceClient.Groups[Group.Id].Members.GetAsync(null, CancellationToken);

									PageIterator<DirectoryObject, DirectoryObjectCollectionResponse> MemberPageIterator = PageIterator<DirectoryObject, DirectoryObjectCollectionResponse>.CreatePageIterator(GraphServiceClient, Members, TeamMember =>
									{
										// Only User objects are kept; any other directory object
										// type among the members is logged and skipped.
										if (TeamMember is User)
										{
											// The full User comes from UserIDToUser, loaded
											// earlier in the same refresh, so it carries the
											// selected attributes rather than the sparse member
											// object.
											User User = UserIDToUser[(TeamMember as User).Id];

											Tracing.LogObject(Level.Debug, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Member found:" + User.DisplayName + " " + "in Group:" + Group.DisplayName, User);

												// Keep track of group mapping
											GroupNameToUsers[Group.DisplayName].Add(User);
										}
										else
										{
											Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User " + TeamMember.Id + " " + "is not an active directory user, skipping...");
										}

										return true;
									});

									await MemberPageIterator.IterateAsync(CancellationToken);

									Tracing.LogCollection(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Users in group:" + Group.DisplayName, GroupNameToUsers[Group.DisplayName].Select(Member => Member.DisplayName).ToList());
								}

								Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Updating memberships in groups");
								// Reconciles the controller's membership lists with Graph
								// membership per group name: role-suffixed groups use one
								// dedicated property, base groups use both their logged-on and
								// logged-off lists. Stored member keys have the form '<display
								// name>_<Entry.Identifier in B format>', for example 'Desk
								// 1_{...}' with the GUID in braces.
								foreach (KeyValuePair<string, List<User>> GroupNameToUser in GroupNameToUsers)
								{
									Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Updating memberships in group:" + GroupNameToUser.Key);

										// Fetch members in group
									List<string> GroupMembers;

									List<string> GroupMembersLoggedOn = null;
									List<string> GroupMembersLoggedOff = null;
									if (GroupNameToUser.Key.Contains("(logon control)", StringComparison.OrdinalIgnoreCase))
									{ 
										GroupMembers = (List<string>)Instance.GetGroupProperty(GroupNameToUser.Key, "MembersLogonControl", new List<string>(), Entry);
									}
									else if (GroupNameToUser.Key.Contains("(supervisor)", StringComparison.OrdinalIgnoreCase))
									{
										GroupMembers = (List<string>)Instance.GetGroupProperty(GroupNameToUser.Key, "MembersSupervisor", new List<string>(), Entry);
									}
									else if (GroupNameToUser.Key.Contains("(view only)", StringComparison.OrdinalIgnoreCase))
									{
										GroupMembers = (List<string>)Instance.GetGroupProperty(GroupNameToUser.Key, "MembersViewOnly", new List<string>(), Entry);
									}
									else if (GroupNameToUser.Key.Contains("(view restricted)", StringComparison.OrdinalIgnoreCase))
									{
										GroupMembers = (List<string>)Instance.GetGroupProperty(GroupNameToUser.Key, "MembersViewRestricted", new List<string>(), Entry);
									}
									else
									{
										// Both lists are read for base groups so a user present in
										// either counts as an existing member.
										GroupMembersLoggedOn = (List<string>)Instance.GetGroupProperty(GroupNameToUser.Key, "MembersLoggedOn", new List<string>(), Entry);
										GroupMembersLoggedOff = (List<string>)Instance.GetGroupProperty(GroupNameToUser.Key, "MembersLoggedOff", new List<string>(), Entry);

										// Union also drops duplicates, so a key found in both
										// lists is checked once during removal.
										GroupMembers = GroupMembersLoggedOn.Union(GroupMembersLoggedOff).ToList();
									}

										// Add new members to groups
									foreach (User Member in GroupNameToUser.Value)
									{
										// Members without any business phone are skipped before
										// being created or subscribed; because they remain in the
										// Graph member list, the removal step below also keeps any
										// entry they already have.
										Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Updating member:" + Member.DisplayName + " " + "in group:" + GroupNameToUser.Key);

											// Check if user has any phone numbers, if not just skip
										if (Member.BusinessPhones.Any() == false)
										{
											Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User " + Member.DisplayName + " " + "has no numbers, skipping...", Member);
										
											continue;
										}

											// Create user entries in database
										RESULT Result = Instance.SetUserProperty(Member.DisplayName, "ID", new Guid(Member.Id).ToString("D"), Entry);
										// Setting ID creates the display-name-keyed user record
										// when missing; the result only changes the trace message,
										// and the properties below are written either way.
										if (Result == RESULT.Created)
										{
											Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User " + Member.DisplayName + " " + "created", Member);
										}
										else if (Result == RESULT.AlreadyExists)
										{
											Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User " + Member.DisplayName + " " + "already exists", Member);
										}

											// Store data in user database entry
										Instance.SetUserProperty(Member.DisplayName, "PublicNumber", Regex.Replace(Member.BusinessPhones.FirstOrDefault() ?? string.Empty, "[-\\\\/()\\s]", string.Empty), Entry);
										// PublicNumber above is the first business phone with
										// hyphens, slashes, backslashes, parentheses and
										// whitespace removed, so '+1 (555) 010-2030' becomes
										// '+15550102030'.
										Instance.SetUserProperty(Member.DisplayName, "Location", Member.City, Entry);
										Instance.SetUserProperty(Member.DisplayName, "SMTPAddress", Member.Mail, Entry);
										Instance.SetUserProperty(Member.DisplayName, "VirtualNumberPrefix", Entry.NumberPrefix, Entry);

											// Subscribe user for presence updates
										UserPresenceSubscription.TryAdd(Member.Id, UserStateEx.UserStateUnavailable);

											// Subscribe user for photo updates
										UserPhotoSubscription.TryAdd(Member.Id, Member);	// The Value stores the user

										// For base groups a user already listed as logged on or
										// logged off is left alone, so the logon state the
										// controller keeps survives a refresh; only users missing
										// from both lists are logged on.
										if (GroupMembersLoggedOn != null && GroupMembersLoggedOff != null)
										{
											if (GroupMembersLoggedOn.Contains(string.Format("{0}_{1:B}", Member.DisplayName, Entry.Identifier)) == false &&
												GroupMembersLoggedOff.Contains(string.Format("{0}_{1:B}", Member.DisplayName, Entry.Identifier)) == false)
											{
												Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Adding user " + Member.DisplayName + " " + "to standard group " + GroupNameToUser.Key, Member);

												Instance.LogOnUserToGroup(GroupNameToUser.Key, Member.DisplayName, Entry);
											}
										}
										else if (GroupMembers != null)
										{
											// Role groups hold a single list, so a user not yet in
											// it is logged on to that group once.
											if (GroupMembers.Contains(string.Format("{0}_{1:B}", Member.DisplayName, Entry.Identifier)) == false)
											{
												Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Adding user " + Member.DisplayName + " " + "to special group " + GroupNameToUser.Key, Member);

												Instance.LogOnUserToGroup(GroupNameToUser.Key, Member.DisplayName, Entry);
											}
										}
									}

										// Remove old members from group
									foreach (string User in new List<string>(GroupMembers.Where(GroupVirtualId => GroupNameToUser.Value.All(Member => string.Format("{0}_{1:B}", Member.DisplayName, Entry.Identifier) != GroupVirtualId))))
									{
										// Stored keys that match no current Graph member are
										// removed; the Where result is copied to a new list before
										// removing. Example: stored 'Desk 1_{G}' and 'Desk 2_{G}'
										// with only Desk 1 in Graph removes 'Desk 2_{G}', and
										// stripping '_{G}' passes 'Desk 2' to RemoveUserFromGroup.
										Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Removing user " + User + " " + "from group " + GroupNameToUser.Key);

										Instance.RemoveUserFromGroup(GroupNameToUser.Key, User.Replace(string.Format("_{0:B}", Entry.Identifier), string.Empty), Entry);
									}

										// Clean up
									GroupMembersLoggedOn = null;
									GroupMembersLoggedOff = null;
								}
							}

							Tracing.LogDictionary(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Users", UserNameToUser);
							Tracing.LogDictionary(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User mail addresses", UserNameToMailAddress);
							Tracing.LogDictionary(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User presence subscription", UserPresenceSubscription);
							Tracing.LogDictionary(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User photo subscription", UserPhotoSubscription);
						}

							// Force re-sync at least every 10 minutes
						if (UsersAndGroupsRefreshInterval <= 0)
						{
							UsersAndGroupsRefreshInterval = 600;		// 10 * 60 seconds
						}
					}
					catch (Exception Ex)
					{
						Tracing.LogException(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Error getting users, waiting for 10 seconds...", Ex);
						Entry.Reachable = TriState.Intermediate;
						Entry.Exception = Ex;
						GraphServiceClient.Dispose();
						GraphServiceClient = null;

						UsersAndGroupsRefreshInterval = 1;

						Thread.Sleep(10000);

						continue;
					}
				}

					// Do processing as long "GraphServiceClient" is valid
				if (GraphServiceClient != null)
				{
						// Try and update all user presence states
					try
					{
						// Presence is read for every subscribed ID on each pass, whether or not a
						// refresh ran in it.
						Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Getting user presence data");

							// Get Presences for users
						foreach (IGrouping<int, string> Batch in UserPresenceSubscription.Keys.Select((Id, Index) => new { Id, Index }).GroupBy(Item => Item.Index / 650, Item => Item.Id))
						{
							// Graph takes at most 650 ids a request, so the subscribed ids are sent in batches.
							var RequestBody = new GetPresencesByUserIdPostRequestBody { Ids = Batch.ToList() };

							// Batch example: 1,301 subscribed IDs form three groups by integer
							// division of the index by 650, holding IDs 0 to 649, 650 to 1299, and
							// the last ID alone. With no subscriptions no request is sent.
							GetPresencesByUserIdResponse Presences = await GraphServiceClient.Communications.GetPresencesByUserId.PostAsync(RequestBody, null, CancellationToken);

							PageIterator<Presence, GetPresencesByUserIdResponse> PageIterator = PageIterator<Presence, GetPresencesByUserIdResponse>.CreatePageIterator(GraphServiceClient, Presences, async Presence =>
							{
								// Every returned presence is cached by ID, and also by display
								// name when the ID belongs to a listed user.
								UserIDToPresence[Presence.Id] = Presence;

								if (UserIDToUser.TryGetValue(Presence.Id, out User User))
								{
									UserNameToPresence[User.DisplayName] = Presence;
								}
								
								if (Entry.Type == PlugInType.Status)
								{
									// Status mode updates only users that have a mail mapping and
									// are still subscribed; the mail address is the key the
									// controller uses for them.
									if (UserIDToMailAddress.TryGetValue(Presence.Id, out string MailAddress) && UserPresenceSubscription.TryGetValue(Presence.Id, out UserStateEx CurrentState))
									{
										Tracing.LogVerbose(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "User status of User:" + MailAddress + " " + "Availability:" + Presence.Availability + " " + "Activity:" + Presence.Activity + " ");
										UserMailAddressToPresence[MailAddress] = Presence;

										// Writing ID on each poll makes sure the mail-keyed user
										// record exists; any result other than Created or
										// AlreadyExists unsubscribes the user from presence and
										// photos until the next refresh adds them again.
										RESULT Result = Instance.SetUserProperty(MailAddress, "ID", new Guid(User.Id).ToString("D"), Entry);
										if (Result.IsOneOf(RESULT.Created, RESULT.AlreadyExists) == true)
										{
											// The first matching branch wins, so the order sets
											// priority. Example: Availability Busy with Activity
											// InACall gives Speaking when SyncCalls is on and
											// InCall when it is off; Busy with another activity
											// gives DoNotDisturb for BusyAsDoNotDisturb 1, Busy
											// for 0, and no state for other values. An
											// availability matching no branch leaves the state
											// untouched.
											if (Presence.Availability == "Available")
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalAvailable, string.Empty, Entry);
											}
											else if (Presence.Activity.IsOneOf("InACall", "InACallOutOfOffice", "InAConferenceCall") && Entry.SyncCalls)
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalSpeaking, TeamsPlugIn.Language.Speaking, Entry);
											}
											else if (Presence.Activity.IsOneOf("Presenting") && Entry.SyncCalls)
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalPresenting, TeamsPlugIn.Language.Presenting, Entry);
											}
											else if (Presence.Activity.IsOneOf("InACall", "InACallOutOfOffice", "InAConferenceCall", "Presenting"))
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalInCall, TeamsPlugIn.Language.Speaking, Entry);
											}
											else if (Presence.Availability == "Busy" && BusyAsDoNotDisturb == 1)
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalDoNotDisturb, TeamsPlugIn.Language.Busy, Entry);
											}
											else if (Presence.Availability == "Busy" && BusyAsDoNotDisturb == 0)
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalBusy, TeamsPlugIn.Language.Busy, Entry);
											}
											else if (Presence.Availability == "Away")
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalAway, TeamsPlugIn.Language.Away, Entry);
											}
											else if (Presence.Availability == "BeRightBack")
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalAway, TeamsPlugIn.Language.Away, Entry);
											}
											else if (Presence.Availability == "DoNotDisturb")
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalDoNotDisturb, TeamsPlugIn.Language.DoNotDisturb, Entry);
											}
											else if (Presence.Availability == "Unavailable")
											{
												Instance.SetUserState(MailAddress, UserStateEx.UserStateExternalOffline, string.Empty, Entry);
											}

											// With SyncStatusText on, the Teams status message is
											// copied as FreeStatusText for every polled user whose
											// record exists, even when no state branch matched.
											if (Entry.SyncStatusText == true)
											{
												Instance.SetUserProperty(MailAddress, "FreeStatusText", Presence.StatusMessage, Entry);
											}
										}
										else
										{
												// Unsubscribe user
											UserPresenceSubscription.TryRemove(Presence.Id, out UserStateEx _);
											UserPhotoSubscription.TryRemove(Presence.Id, out User _);
										}
									}
								}
								else if (Entry.Type == PlugInType.Pbx)
								{
									// Pbx mode maps Activity rather than Availability for
									// subscribed users, addressed by display name; the activity
									// lists below share no value, so at most one state is set per
									// poll, and an activity in none of them sets nothing.
									if (UserPresenceSubscription.TryGetValue(Presence.Id, out UserStateEx CurrentState))
									{
										if (Presence.Activity.IsOneOf("PresenceUnknown"))
										{
											Instance.SetUserState(User.DisplayName, UserStateEx.UserStateUnavailable, string.Empty, Entry);
										}
										if (Presence.Activity.IsOneOf("Offline"))
										{
											Instance.SetUserState(User.DisplayName, UserStateEx.UserStateLoggedOff, string.Empty, Entry);
										}
										if (Presence.Activity.IsOneOf("Available"))
										{
											Instance.SetUserState(User.DisplayName, UserStateEx.UserStateLoggedOn, string.Empty, Entry);
										}
										if (Presence.Activity.IsOneOf("InACall", "InACallOutOfOffice", "InAConferenceCall"))
										{
											Instance.SetUserState(User.DisplayName, UserStateEx.UserStateSpeakingExternal, TeamsPlugIn.Language.Speaking, Entry);
										}
										if (Presence.Activity.IsOneOf("Presenting"))
										{
											Instance.SetUserState(User.DisplayName, UserStateEx.UserStatePresenting, TeamsPlugIn.Language.Presenting, Entry);
										}
										if (Presence.Activity.IsOneOf("Away", "BeRightBack", "Inactive", "InAMeeting", "OffWork", "OutOfOffice"))
										{
											Instance.SetUserState(User.DisplayName, UserStateEx.UserStateAway, TeamsPlugIn.Language.Away, Entry);
										}
										if (Presence.Activity.IsOneOf("Busy", "DoNotDisturb", "UrgentInterruptionsOnly"))
										{
											Instance.SetUserState(User.DisplayName, UserStateEx.UserStateDoNotDisturb, TeamsPlugIn.Language.DoNotDisturb, Entry);
										}

										// Same status-text copy as in Status mode, keyed by
										// display name.
										if (Entry.SyncStatusText == true)
										{
											Instance.SetUserProperty(User.DisplayName, "FreeStatusText", Presence.StatusMessage, Entry);
										}
									}
								}

									// Everything OK
								return true;
							});

							// Each batch's result pages are drained before the next batch is
							// requested.
							await PageIterator.IterateAsync(CancellationToken);
						}

						// Traces presence as 'Availability / Activity' per display name.
						Tracing.LogDictionary(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Users presences", UserNameToPresence.Select(UserPresence => new KeyValuePair<string, string>(UserPresence.Key, UserPresence.Value.Availability + " / " + UserPresence.Value.Activity)).ToDictionary(UserPresence => UserPresence.Key, UserPresence => UserPresence.Value));
					}
					catch (Exception Ex)
					{
						// A presence failure sets Reachable to Intermediate and forces a user and
						// group refresh after reconnecting, which also rebuilds the subscriptions.
						Tracing.LogException(Entry.ToTraceIdentifier() + nameof(Sync) + ":" + "Error getting user presence, waiting for 10 seconds...", Ex);
						Entry.Reachable = TriState.Intermediate;
						Entry.Exception = Ex;
						GraphServiceClient.Dispose();
						GraphServiceClient = null;

						UsersAndGroupsRefreshInterval = 1;

						Thread.Sleep(10000);

						continue;
					}
				}
	
					// Mark database entry as still alive
				Entry.Reachable = TriState.True;
				// Reached only when every stage of the pass succeeded, so the entry is marked
				// reachable and initialized and the stored exception is cleared; the one-second
				// sleep after it sets the presence polling rate.
				Entry.Initialized = true;
				Entry.Exception = null;

					// Delay execution a bit before we check user presence again
				Thread.Sleep(1000);
			}

			// Reached only after the cancellation check breaks the loop.
			Tracing.LeaveThread(Level.Message, Entry.ToTraceIdentifier() + nameof(Sync));
		}

		/// <summary>
		/// Photo loop on its own task with its own Graph client: after the first 30 passes and then
		/// every 3,600 passes (about an hour at one second each), it downloads the photo of each
		/// subscribed user and stores it on the controller, by mail address in Status mode and by
		/// display name in Pbx mode. Entry.SyncPhotos is read once at start, so enabling it later
		/// needs a new plug-in instance.
		/// </summary>
		public async Task SyncUserPhotos()
		{
			Tracing.EnterThread(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos");

			int UserProfilePhotosRefreshInterval = 30;		// 30 * 1000ms = 30s

			GraphServiceClient GraphServiceClient = null;

				// Skip all photo sync operations, if not configured
			if (Entry.SyncPhotos == false)
			{
				Tracing.LogMessage(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Plug-in is not configured to sync photos, exiting...");

				return;
			}

			Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Plug-in up and running...", Entry);
			// Each pass re-reads DeleteEmptyPhotos (default 1) and writes it back so the setting
			// exists; with 1, a user whose photo request fails with an OData error gets an empty
			// image on the controller.
			while (true)
			{
					// Check for cancellation request
				if (CancellationToken.IsCancellationRequested == true)
				{
					Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Stopping processing...", Entry);

					break;
				}

					// Fetch optional settings
				int DeleteEmptyPhotos = (int)(Registry32.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\valdaNo\\Call Queue Controller for SwyxWare\\Devices\\Microsoft Teams", "DeleteEmptyPhotos", 1) ?? 1);

					// Store optional settings
				Registry32.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\valdaNo\\Call Queue Controller for SwyxWare\\Devices\\Microsoft Teams", "DeleteEmptyPhotos", DeleteEmptyPhotos, RegistryValueKind.DWord);

					// Check if Graph service was initialized
				if (GraphServiceClient == null)
				{
						// Try and create API request client
					try
					{
						// Same credential choice as in Sync, but a separate client, so a failure
						// here does not interrupt presence polling.
						Tracing.LogMessage(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Creating graph client service:" + TenantId + " " + "ClientId:" + ClientId);

							// All scopes
						List<string> Scopes = new List<string>() { "https://graph.microsoft.com/.default" };

							// Check if secret was specified
						if (string.IsNullOrEmpty(Secret) == false)
						{
							Tracing.LogString(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Creating graph client using secret", Secret.Left(3));

								// Secured login
							ClientSecretCredentialOptions Options = new ClientSecretCredentialOptions()
							{
								AuthorityHost = AzureAuthorityHosts.AzurePublicCloud
							};

								// Create credentials
							ClientSecretCredential Credentials = new ClientSecretCredential(TenantId, ClientId, Secret, Options);

							GraphServiceClient = new GraphServiceClient(Credentials, Scopes);
							Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Graph client service created", GraphServiceClient);
						}
						else
						{
							Tracing.LogString(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Creating graph client using username and password", UserName);

								// Unsecured login
							UsernamePasswordCredentialOptions Options = new UsernamePasswordCredentialOptions()
							{
								AuthorityHost = AzureAuthorityHosts.AzurePublicCloud
							};

								// Create credentials
							UsernamePasswordCredential Credentials = new UsernamePasswordCredential(UserName, Password, TenantId, ClientId, Options);

							GraphServiceClient = new GraphServiceClient(Credentials, Scopes);
							Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Graph client service created", GraphServiceClient);
						}
					}
					catch (Exception Ex)
					{
						Tracing.LogException(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Error while connecting to Microsoft Graph, waiting for 10 seconds...", Ex);
						// A failed login here marks the shared Entry unreachable, unlike later
						// failures in this loop, and the countdown of 1 makes the first pass after
						// reconnecting download photos at once.
						Entry.Reachable = TriState.False;
						Entry.Exception = Ex;
						GraphServiceClient?.Dispose();
						GraphServiceClient = null;

						UserProfilePhotosRefreshInterval = 1;

						Thread.Sleep(10000);

						continue;
					}
				}

					// Do processing as long "GraphServiceClient" is valid
				if (GraphServiceClient != null)
				{
					try
					{
						// Countdown in passes: the starting 30 reaches 0 on the 30th pass, which
						// triggers the download round and the reset to 3,600 below.
						UserProfilePhotosRefreshInterval--;

							// Update user profile photo
						if (UserProfilePhotosRefreshInterval <= 0)
						{
							Tracing.LogDictionary(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Syncing user photos", UserPhotoSubscription);

							// ConcurrentDictionary enumeration tolerates Sync adding or removing
							// subscriptions during the round; a user added meanwhile may or may
							// not be visited.
							foreach (KeyValuePair<string, User> User in UserPhotoSubscription)
							{
								try
								{
									Tracing.LogMessage(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Getting user photo of User:" + User.Value.DisplayName);
									// A null stream skips the user and leaves the stored image
									// unchanged.
									using var Stream = await GraphServiceClient.Users[User.Value.Id].Photo.Content.GetAsync(null, CancellationToken);
									if (Stream == null)
									{
										continue;
									}

									Tracing.LogMessage(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "User photo found for User:" + User.Value.DisplayName);
									// The photo is buffered completely because the controller
									// property takes a byte array.
									using (MemoryStream MemoryStream = new MemoryStream())
									{
										await Stream.CopyToAsync(MemoryStream);
										byte[] Image = MemoryStream.ToArray();
										
										if (Entry.Type == PlugInType.Status)
										{
											Instance.SetUserProperty(User.Value.Mail, "Image", Image, Entry);
										}
										else if (Entry.Type == PlugInType.Pbx)
										{
											// Pbx mode also records the Graph object ID as
											// ImageName next to the image.
											Instance.SetUserProperty(User.Value.DisplayName, "Image", Image, Entry);
											Instance.SetUserProperty(User.Value.DisplayName, "ImageName", User.Value.Id, Entry);
										}
									}
								}
								catch (ODataError)
								{
									// Any OData error lands here, not only a missing photo.
									// Setting 3,600 in this handler has the same effect as the
									// reset after the loop, so the next round is an hour away
									// either way.
									Tracing.LogMessage(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "No user photo found for User:" + User.Value.DisplayName);

										// No photo found, here 404
									if (Entry.Type == PlugInType.Status && DeleteEmptyPhotos == 1)
									{
										// Status mode clears ImageName too, although only Pbx mode
										// writes one.
										Instance.SetUserProperty(User.Value.Mail, "Image", new byte[0], Entry);
										Instance.SetUserProperty(User.Value.Mail, "ImageName", string.Empty, Entry);
									}
									else if (Entry.Type == PlugInType.Pbx && DeleteEmptyPhotos == 1)
									{
										Instance.SetUserProperty(User.Value.DisplayName, "Image", new byte[0], Entry);
										Instance.SetUserProperty(User.Value.DisplayName, "ImageName", string.Empty, Entry);
									}

										// Retry in an hour
									UserProfilePhotosRefreshInterval = 3600;
								}
								catch (Exception Ex)
								{
									// Other per-user failures are logged and the round moves on;
									// that user is tried again in the next round.
									Tracing.LogException(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Error getting photo for user User:" + User.Value.DisplayName, Ex);
								}
							}
						}

							// Force re-download every 1h
						if (UserProfilePhotosRefreshInterval <= 0)
						{
							UserProfilePhotosRefreshInterval = 3600;
						}
					}
					catch (Exception Ex)
					{
						// A failure outside the per-user handlers drops the client and downloads
						// again one pass after reconnecting; Entry.Reachable is left as the other
						// loop set it.
						Tracing.LogException(Entry.ToTraceIdentifier() + "SyncPhotos" + ":" + "Error syncing users photos, waiting for 10 seconds...", Ex);
						GraphServiceClient.Dispose();
						GraphServiceClient = null;

						UserProfilePhotosRefreshInterval = 1;

						Thread.Sleep(10000);

						continue;
					}
				}

					// Delay execution a bit before we check user photos again
				Thread.Sleep(1000);
			}

			Tracing.LeaveThread(Level.Message, Entry.ToTraceIdentifier() + "SyncPhotos");
		}

		/// <summary>
		/// Builds one Teams app package for the given Type: fills the embedded manifest template's
		/// placeholders with names, a version, an app ID and a tab URL pointing at this server,
		/// then writes a zip holding color.png, outline.png and manifest.json into the Apps folder
		/// next to the plug-in assembly. Identifier is the label inserted into package names and
		/// texts. Failures are logged, not thrown, and File.Create overwrites an existing zip of
		/// the same name.
		/// </summary>
		public async Task CreateApplicationFile(PlugInType Type, string Identifier)
		{
			Tracing.EnterThread(Level.Message, Entry.ToTraceIdentifier() + nameof(CreateApplicationFile));

			Tracing.LogMessage(Entry.ToTraceIdentifier() + nameof(CreateApplicationFile) + ":" + "Creating application zip file");
			try
			{
				// The dot prefix makes an empty domain yield just '.', which the next line drops:
				// host 'srv01' with domain 'corp.local' gives 'srv01.corp.local', and with no
				// domain 'srv01'.
				string DomainName = "." + IPGlobalProperties.GetIPGlobalProperties().DomainName;
				string HostName = IPGlobalProperties.GetIPGlobalProperties().HostName;
				string DNSHostName = HostName + (DomainName != "." ? DomainName : string.Empty);

					// Check if we need to set a different public host name
				if (string.IsNullOrEmpty(Host) == false && Host != "graph.microsoft.com")
				{
					// A configured Host other than the Graph endpoint replaces the machine name in
					// every tab URL.
					DNSHostName = Host;
				}

					// Fetch the plug-in version, this will be used for the app version number
				Version Version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
				// Keeps the entry assembly's major and minor numbers and uses the current date as
				// a six-digit yyMMdd build number, so packages built on different days carry
				// different versions.
				Version = new Version(Version.Major, Version.Minor, int.Parse(string.Format("{0:yy}{1:MM}{2:dd}", DateTime.Now, DateTime.Now, DateTime.Now)));		// yyMMdd

					// Template replacements
				string Manifest = System.Text.Encoding.UTF8.GetString(Properties.Resources.manifest);

					// Variables
				string PluginFileName = string.Empty;
				// Default images, replaced by the branch for the requested Type; the manifest text
				// is edited by successive Replace calls, each replacing every occurrence of its
				// placeholder.
				Bitmap Color = Properties.Resources.color_app;
				Bitmap Outline = Properties.Resources.outline_app;

					// Status Apps
				if (Type.IsOneOf(PlugInType.Status))
				{
						// File name of zip app
					PluginFileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Apps", string.Format("TeamsApp-Status-{0:D}.zip", Entry.Identifier));

						// File names of images
					Color = Properties.Resources.color_app;
					Outline = Properties.Resources.outline_app;

						// Application name replacement in package name
					Manifest = Manifest.Replace("[App.Package.Name]", "app.contactcenter." + Identifier + ".valdano.de");

						// Static Tab for Status App
					Manifest = Manifest.Replace("[App.Id]", GuidExtensions.CreateDeterministicGuid(Entry.Identifier, "app.contactcenter." + Identifier + ".valdano.de").ToString());
					// App.Id comes from GuidExtensions.CreateDeterministicGuid over
					// Entry.Identifier and the package-name string.
					Manifest = Manifest.Replace("[App.Version]", Version.ToString());
					Manifest = Manifest.Replace("[App.Name.Short]", "Contact Center App");
					Manifest = Manifest.Replace("[App.Name.Full]", "Teams App for valdaNo Contact Center for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Short]", "Teams App for valdaNo Contact Center for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Long]", "The Teams App for valdaNo Contact Center for " + Identifier + " Agents and Supervisors");
					Manifest = Manifest.Replace("[App.StaticTabs.EntityId]", "Agent App");
					Manifest = Manifest.Replace("[App.StaticTabs.Name]", "Agent App");
					// Doubled braces emit the literal tokens {userPrincipalName}, {tid}, {locale}
					// and {theme}, which Teams fills in when it opens the tab; Status tabs
					// identify the user by principal name.
					Manifest = Manifest.Replace("[App.StaticTabs.contentUrl]", string.Format("https://{0}/QueueController/Options/DefaultViews/Teams/Index.html?OwnName={{userPrincipalName}}&Type=Status&Identifier={1:D}&tenant={{tid}}&locale={{locale}}&addCSS=Teams_{{theme}}.css", DNSHostName, Entry.Identifier));
				}
					// Pbx Apps
				if (Type.IsOneOf(PlugInType.Pbx))
				{
						// File name of zip app
					PluginFileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Apps", string.Format("TeamsApp-Pbx-{0:D}.zip", Entry.Identifier));

						// File names of images
					Color = Properties.Resources.color_app_teams;
					Outline = Properties.Resources.outline_app;

						// Application name replacement in package name
					Manifest = Manifest.Replace("[App.Package.Name]", "app.contactcenter." + Identifier + ".valdano.de");

						// Static Tab for Status App
					Manifest = Manifest.Replace("[App.Id]", GuidExtensions.CreateDeterministicGuid(Entry.Identifier, "app.contactcenter." + Identifier + ".valdano.de").ToString());
					Manifest = Manifest.Replace("[App.Version]", Version.ToString());
					Manifest = Manifest.Replace("[App.Name.Short]", "Contact Center App");
					Manifest = Manifest.Replace("[App.Name.Full]", "Teams App for valdaNo Contact Center for Teams for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Short]", "Teams App for valdaNo Contact Center for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Long]", "The Teams App for valdaNo Contact Center for " + Identifier + " Agents and Supervisors");
					Manifest = Manifest.Replace("[App.StaticTabs.EntityId]", "Agent App");
					Manifest = Manifest.Replace("[App.StaticTabs.Name]", "Agent App");
					// Pbx tabs pass OwnName as '<object ID>_<Entry.Identifier in braces>', the
					// same B-format suffix that Sync appends to member keys.
					Manifest = Manifest.Replace("[App.StaticTabs.contentUrl]", string.Format("https://{0}/QueueController/Options/DefaultViews/Teams/Index.html?OwnName={{userObjectId}}_{1:B}&Type=Pbx&Identifier={2:D}&tenant={{tid}}&locale={{locale}}&addCSS=Teams_{{theme}}.css", DNSHostName, Entry.Identifier, Entry.Identifier));
				}
					// Admin App
				else if (Type.IsOneOf(PlugInType.Admin))
				{
						// File name of zip app
					PluginFileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Apps", "TeamsApp-Admin-Generic.zip");

						// File names of images
					Color = Properties.Resources.color_admin;
					// The admin package name contains no Entry.Identifier, so every plug-in
					// instance writes the same TeamsApp-Admin-Generic.zip and the last one to run
					// determines its content.
					Outline = Properties.Resources.outline_admin;

						// Application name replacement in package name
					Manifest = Manifest.Replace("[App.Package.Name]", "admin.contactcenter.generic.valdano.de");

						// Static Tab for Status App
					Manifest = Manifest.Replace("[App.Id]", GuidExtensions.CreateDeterministicGuid(Entry.Identifier, "admin.contactcenter.generic.valdano.de").ToString());
					Manifest = Manifest.Replace("[App.Version]", Version.ToString());
					Manifest = Manifest.Replace("[App.Name.Short]", "Contact Center Admin");
					Manifest = Manifest.Replace("[App.Name.Full]", "valdaNo Contact Center Admin");
					Manifest = Manifest.Replace("[App.Description.Short]", "Teams App for valdaNo Contact Center Admin Center");
					Manifest = Manifest.Replace("[App.Description.Long]", "The Teams App for valdaNo Contact Center Administration");
					Manifest = Manifest.Replace("[App.StaticTabs.EntityId]", "Admin Center");
					Manifest = Manifest.Replace("[App.StaticTabs.Name]", "Admin Center");
					// The admin tab opens the controller's root page rather than a view below
					// Options.
					Manifest = Manifest.Replace("[App.StaticTabs.contentUrl]", string.Format("https://{0}/QueueController/Index.html?OwnName={{userObjectId}}_{1:B}&Type=Admin&Identifier={2:D}&tenant={{tid}}&locale={{locale}}&addCSS=Teams_{{theme}}.css", DNSHostName, Entry.Identifier, Entry.Identifier));
				}
					// Operator Board
				else if (Type.IsOneOf(PlugInType.Operator))
				{
						// File name of zip app
					PluginFileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Apps", string.Format("TeamsApp-OperatorBoard-{0:D}.zip", Entry.Identifier));

						// File names of images
					if (Entry.Type == PlugInType.Status)
					{
						// Operator and skill-matrix images and URLs depend on Entry.Type, the role
						// of this instance, not on the Type argument; the constructor only creates
						// Status or Pbx entries, so one of the two branches runs.
						Color = Properties.Resources.color_operator;
					}
					else if (Entry.Type == PlugInType.Pbx)
					{
						Color = Properties.Resources.color_operator_teams;
					}
					Outline = Properties.Resources.outline_operator;

						// Application name replacement in package name
					Manifest = Manifest.Replace("[App.Package.Name]", "operatorboard.contactcenter." + Identifier + ".valdano.de");

						// Static Tab for Status App
					Manifest = Manifest.Replace("[App.Id]", GuidExtensions.CreateDeterministicGuid(Entry.Identifier, "operatorboard.contactcenter." + Identifier + ".valdano.de").ToString());
					Manifest = Manifest.Replace("[App.Version]", Version.ToString());
					Manifest = Manifest.Replace("[App.Name.Short]", "Contact Center Operator Board");
					Manifest = Manifest.Replace("[App.Name.Full]", "valdaNo Contact Center Operator Board for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Short]", "Teams App for valdaNo Contact Center Operator Board for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Long]", "The Teams App for valdaNo Contact Center showing the Operator Board for " + Identifier);
					Manifest = Manifest.Replace("[App.StaticTabs.EntityId]", "Operator Board");
					Manifest = Manifest.Replace("[App.StaticTabs.Name]", "Operator Board");
					if (Entry.Type == PlugInType.Status)
					{
						Manifest = Manifest.Replace("[App.StaticTabs.contentUrl]", string.Format("https://{0}/QueueController/Options/OperatorBoard/Index.html?OwnName={{userPrincipalName}}&Type=Status&Identifier={1:D}&tenant={{tid}}&locale={{locale}}&addCSS=Teams_{{theme}}.css", DNSHostName, Entry.Identifier));
					}
					else if (Entry.Type == PlugInType.Pbx)
					{
						Manifest = Manifest.Replace("[App.StaticTabs.contentUrl]", string.Format("https://{0}/QueueController/Options/OperatorBoard/Index.html?OwnName={{userObjectId}}_{1:B}&Type=Pbx&Identifier={2:D}&tenant={{tid}}&locale={{locale}}&addCSS=Teams_{{theme}}.css", DNSHostName, Entry.Identifier, Entry.Identifier));
					}
				}
					// Skill Matrix
				else if (Type.IsOneOf(PlugInType.SkillMatrix))
				{
						// File name of zip app
					PluginFileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Apps", string.Format("TeamsApp-SkillMatrix-{0:D}.zip", Entry.Identifier));

						// File names of images
					if (Entry.Type == PlugInType.Status)
					{
						Color = Properties.Resources.color_skillmatrix;
					}
					else if (Entry.Type == PlugInType.Pbx)
					{
						Color = Properties.Resources.color_skillmatrix_teams;
					}
					Outline = Properties.Resources.outline_skillmatrix;
						
						// Application name replacement in package name
					Manifest = Manifest.Replace("[App.Package.Name]", "skillmatrix.contactcenter." + Identifier + ".valdano.de");

						// Static Tab for Status App
					Manifest = Manifest.Replace("[App.Id]", GuidExtensions.CreateDeterministicGuid(Entry.Identifier, "skillmatrix.contactcenter." + Identifier + ".valdano.de").ToString());
					Manifest = Manifest.Replace("[App.Version]", Version.ToString());
					Manifest = Manifest.Replace("[App.Name.Short]", "Contact Center Skill Matrix");
					Manifest = Manifest.Replace("[App.Name.Full]", "valdaNo Contact Center Skill Matrix for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Short]", "Teams App for valdaNo Contact Center Skill Matrix for " + Identifier);
					Manifest = Manifest.Replace("[App.Description.Long]", "The Teams App for valdaNo Contact Center showing the Skill Matrix for " + Identifier);
					Manifest = Manifest.Replace("[App.StaticTabs.EntityId]", "Skill Matrix");
					Manifest = Manifest.Replace("[App.StaticTabs.Name]", "Skill Matrix");
					if (Entry.Type == PlugInType.Status)
					{
						Manifest = Manifest.Replace("[App.StaticTabs.contentUrl]", string.Format("https://{0}/QueueController/Options/SkillMatrix/Index.html?OwnName={{userPrincipalName}}&Type=Status&Identifier={1:D}&tenant={{tid}}&locale={{locale}}&addCSS=Teams_{{theme}}.css", DNSHostName, Entry.Identifier));
					}
					else if (Entry.Type == PlugInType.Pbx)
					{
						Manifest = Manifest.Replace("[App.StaticTabs.contentUrl]", string.Format("https://{0}/QueueController/Options/SkillMatrix/Index.html?OwnName={{userObjectId}}_{1:B}&Type=Pbx&Identifier={2:D}&tenant={{tid}}&locale={{locale}}&addCSS=Teams_{{theme}}.css", DNSHostName, Entry.Identifier, Entry.Identifier));
					}
				}

					// Open zip archive for writing
				using ZipOutputStream ZipArchive = new ZipOutputStream(File.Create(PluginFileName));
				// File.Create truncates an existing package; the using declaration disposes the
				// stream when the try block ends, after the explicit Close below on success.
				Tracing.LogObject(Level.Message, Entry.ToTraceIdentifier() + nameof(CreateApplicationFile) + ":" + "Zip archive", ZipArchive);

					// Add bitmap files
				using (MemoryStream MemoryStream = new MemoryStream())
				{
					// The bitmap is encoded as PNG into memory so it can be written as a single
					// zip entry.
					Color.Save(MemoryStream, ImageFormat.Png);

					byte[] ImageBytes = MemoryStream.ToArray();

						// Set file name and timestamps
					ZipEntry ImageEntry = new ZipEntry("color.png");

					// PutNextEntryAsync closes the previous entry, so no CloseEntry is needed
					// between files.
					await ZipArchive.PutNextEntryAsync(ImageEntry, CancellationToken);

						// Copy bitmap data
					await ZipArchive.WriteAsync(ImageBytes, 0, ImageBytes.Length, CancellationToken);
				}
				using (MemoryStream MemoryStream = new MemoryStream())
				{
					// Same PNG encoding for the outline icon, stored as outline.png.
					Outline.Save(MemoryStream, ImageFormat.Png);

					byte[] ImageBytes = MemoryStream.ToArray();

						// Set file name and timestamps
					ZipEntry ImageEntry = new ZipEntry("outline.png");

					await ZipArchive.PutNextEntryAsync(ImageEntry, CancellationToken);

						// Copy bitmap data
					await ZipArchive.WriteAsync(ImageBytes, 0, ImageBytes.Length, CancellationToken);
				}

					// Add manifest.json file
				Tracing.LogSource(Level.Message, Entry.ToTraceIdentifier() + nameof(CreateApplicationFile) + ":" + "Adding manifest.json", Manifest, SourceId.Xml);
				// Written as UTF-8 without a byte-order mark, since GetBytes adds none.
				byte[] ManifestData = System.Text.Encoding.UTF8.GetBytes(Manifest);

				ZipEntry ZipEntry = new ZipEntry("manifest.json");
				
					// Add file entry to archive
				await ZipArchive.PutNextEntryAsync(ZipEntry, CancellationToken);

					// Write file content
				await ZipArchive.WriteAsync(ManifestData, 0, ManifestData.Length, CancellationToken);

					// Finalize archive
				await ZipArchive.CloseEntryAsync(CancellationToken);
				// Writes the zip central directory after the last entry is closed; without it the
				// file is not a readable archive.
				await ZipArchive.FinishAsync(CancellationToken);

					// Close archive
				ZipArchive.Close();
			}
			catch (Exception Ex)
			{
				// Errors such as a missing Apps folder or a locked file end up here, and the task
				// then ends without a package.
				Tracing.LogException(Entry.ToTraceIdentifier() + nameof(CreateApplicationFile) + ":" + "Error while creating application zip file", Ex);
			}

			Tracing.LeaveThread(Level.Message, Entry.ToTraceIdentifier() + nameof(CreateApplicationFile));
		}

		/// <summary>
		/// Returns NotImplemented without doing anything, so state changes from the controller are
		/// not sent to Teams.
		/// </summary>
		public RESULT SetUserState(string UserName, UserStateEx State, PostProcessingCause Cause)
		{
			return RESULT.NotImplemented;
		}

		/// <summary>
		/// Group logon, logoff, creation, deletion and sorting all answer OK without calling Graph,
		/// so the controller's own bookkeeping goes ahead unchanged.
		/// </summary>
		public RESULT LogOnUserToGroup(string GroupName, string UserName)
		{
			return RESULT.OK;
		}

		public RESULT LogOffUserFromGroup(string GroupName, string UserName)
		{
			return RESULT.OK;
		}

		public RESULT CreateGroup(string GroupName, GroupType Type)
		{
			return RESULT.OK;
		}

		public RESULT DeleteGroup(string GroupName, GroupType Type)
		{
			return RESULT.OK;
		}

		/// <summary>
		/// Returns NotImplemented without checking anything.
		/// </summary>
		public RESULT SyncCheck(string GroupName)
		{
			return RESULT.NotImplemented;
		}

		public RESULT SortGroupMembers(string GroupName)
		{
			return RESULT.OK;
		}

		/// <summary>
		/// Unregisters the entry first, then cancels the token; each loop stops at its next
		/// top-of-pass check, or after the 10-second wait that follows a cancelled Graph call.
		/// </summary>
		public virtual void Dispose()
		{
			Tracing.LogObject(Level.Message, nameof(PlugIn) + "::" + "Constructor" + ":" + "Un-registering plug-in", this);
			Instance.UnRegister(Entry);

				// Clean-up resources
			CancellationTokenSource.Cancel();
		}
	}
}
