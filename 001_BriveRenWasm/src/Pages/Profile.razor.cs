/*
 * Renders the /profile page as one hand-built render tree that switches between a signed-in view
 * (summary card, reminder switches, profile edit form, notification subscribe button and a log-out
 * form) and a signed-out login form. OnInitializedAsync first sets IsLoggedIn from browser local
 * storage and then calls GetProfileInfo, which loads userProfile from the API. The view is chosen
 * from both of these values. Every form's inputs bind two-way to userProfile or LogInCredentials,
 * and the submit handlers post those objects to endpoints under the configured "APIBaseUrl". They
 * report the outcome through UpdateResult, which drives the alert at the bottom, and LogIn and
 * LogOut end with a full page reload.
 */
using BriveRen.Shared.Models;
using BriveRen.Wasm.Utils;

using Microsoft.AspNetCore.Components;
using BlazorBootstrap;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Blazored.LocalStorage;
using System.Linq.Expressions;
using System.Net.Http.Json;
using Microsoft.Extensions.Configuration;

namespace BriveRen.Wasm.Pages
{
    /// <summary>
    /// The page is reached at /profile; it is built in C# by overriding BuildRenderTree rather than
    /// from Razor markup.
    /// </summary>
    [Route("/profile")]
    public class Profile: ComponentBase
    { 
        /// <summary>
        /// Raw CSS emitted as markup at the top of the page. The negative top margin on
        /// .icon-popover pulls the 100px round icon up over the top edge of its card, and the
        /// negative bottom margin on .profile-container lets the gradient background end above the
        /// page bottom.
        /// </summary>
        private const string PageStyle = "<style>\r\n    .icon-popover {\r\n        margin-top: -87px;\r\n        background-color: rgba(var(--bs-light-rgb), var(--bs-bg-opacity)) !important;\r\n        border-radius: 50%;\r\n        padding: 3px;\r\n    }\r\n\r\n    .profile-container{\r\n        background: linear-gradient(131deg, rgba(72, 139, 205, 1) 11%, rgba(0, 99, 154, 1) 64%);\r\n        margin-bottom: -190px;\r\n    }\r\n</style>\r\n\r\n";

        /// <summary>
        /// Inline Bootstrap Icons SVG markup emitted unescaped through AddMarkupContent; its
        /// icon-popover class ties it to the offset rule in PageStyle. It heads the signed-in
        /// summary card.
        /// </summary>
        private const string PersonCircleIcon = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"100\" height=\"100\" fill=\"currentColor\" class=\"bi bi-person-circle icon-popover\" viewBox=\"0 0 16 16\"><path d=\"M11 6a3 3 0 1 1-6 0 3 3 0 0 1 6 0\"></path>\r\n                    <path fill-rule=\"evenodd\" d=\"M0 8a8 8 0 1 1 16 0A8 8 0 0 1 0 8m8-7a7 7 0 0 0-5.468 11.37C3.242 11.226 4.805 10 8 10s4.757 1.225 5.468 2.37A7 7 0 0 0 8 1\"></path></svg>\r\n\r\n                ";

        /// <summary>
        /// Same kind of large icon with the icon-popover class, shown at the top of the signed-out
        /// login card instead of the person icon.
        /// </summary>
        private const string ShieldLockIcon = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"100\" height=\"100\" fill=\"currentColor\" class=\"bi bi-shield-lock-fill icon-popover\" viewBox=\"-2 -2 20 18\"><path fill-rule=\"evenodd\" d=\"M8 0c-.69 0-1.843.265-2.928.56-1.11.3-2.229.655-2.887.87a1.54 1.54 0 0 0-1.044 1.262c-.596 4.477.787 7.795 2.465 9.99a11.8 11.8 0 0 0 2.517 2.453c.386.273.744.482 1.048.625.28.132.581.24.829.24s.548-.108.829-.24a7 7 0 0 0 1.048-.625 11.8 11.8 0 0 0 2.517-2.453c1.678-2.195 3.061-5.513 2.465-9.99a1.54 1.54 0 0 0-1.044-1.263 63 63 0 0 0-2.887-.87C9.843.266 8.69 0 8 0m0 5a1.5 1.5 0 0 1 .5 2.915l.385 1.99a.5.5 0 0 1-.491.595h-.788a.5.5 0 0 1-.49-.595l.384-1.99A1.5 1.5 0 0 1 8 5\"></path></svg>\r\n\r\n            ";

        /// <summary>
        /// Bootstrap input-group addon span wrapping a small icon. It is placed before the email
        /// input in both the profile form and the login form.
        /// </summary>
        private const string EnvelopeAddon = "<span class=\"input-group-text\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"currentColor\" class=\"bi bi-envelope-fill\" viewBox=\"0 0 16 16\"><path d=\"M.05 3.555A2 2 0 0 1 2 2h12a2 2 0 0 1 1.95 1.555L8 8.414zM0 4.697v7.104l5.803-3.558zM6.761 8.83l-6.57 4.027A2 2 0 0 0 2 14h12a2 2 0 0 0 1.808-1.144l-6.57-4.027L8 9.586zm3.436-.586L16 11.801V4.697z\"></path></svg></span>\r\n                        ";

        /// <summary>
        /// Addon used twice in the profile form, before the first-name and last-name inputs.
        /// </summary>
        private const string PersonAddon = "<span class=\"input-group-text\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"currentColor\" class=\"bi bi-person-fill\" viewBox=\"0 0 16 16\"><path d=\"M3 14s-1 0-1-1 1-4 6-4 6 3 6 4-1 1-1 1zm5-6a3 3 0 1 0 0-6 3 3 0 0 0 0 6\"></path></svg></span>\r\n                        ";

        /// <summary>
        /// Addon placed before the input labelled "Birth Year" in the profile form.
        /// </summary>
        private const string BalloonHeartAddon = "<span class=\"input-group-text\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"currentColor\" class=\"bi bi-balloon-heart\" viewBox=\"0 0 16 16\"><path fill-rule=\"evenodd\" d=\"m8 2.42-.717-.737c-1.13-1.161-3.243-.777-4.01.72-.35.685-.451 1.707.236 3.062C4.16 6.753 5.52 8.32 8 10.042c2.479-1.723 3.839-3.29 4.491-4.577.687-1.355.587-2.377.236-3.061-.767-1.498-2.88-1.882-4.01-.721zm-.49 8.5c-10.78-7.44-3-13.155.359-10.063q.068.062.132.129.065-.067.132-.129c3.36-3.092 11.137 2.624.357 10.063l.235.468a.25.25 0 1 1-.448.224l-.008-.017c.008.11.02.202.037.29.054.27.161.488.419 1.003.288.578.235 1.15.076 1.629-.157.469-.422.867-.588 1.115l-.004.007a.25.25 0 1 1-.416-.278c.168-.252.4-.6.533-1.003.133-.396.163-.824-.049-1.246l-.013-.028c-.24-.48-.38-.758-.448-1.102a3 3 0 0 1-.052-.45l-.04.08a.25.25 0 1 1-.447-.224l.235-.468ZM6.013 2.06c-.649-.18-1.483.083-1.85.798-.131.258-.245.689-.08 1.335.063.244.414.198.487-.043.21-.697.627-1.447 1.359-1.692.217-.073.304-.337.084-.398\"></path></svg></span>\r\n\r\n                        ";

        /// <summary>
        /// Addon placed before the password input of the login form.
        /// </summary>
        private const string KeyAddon = "<span class=\"input-group-text\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" fill=\"currentColor\" class=\"bi bi-key-fill\" viewBox=\"0 0 16 16\"><path d=\"M3.5 11.5a3.5 3.5 0 1 1 3.163-5H14L15.5 8 14 9.5l-1-1-1 1-1-1-1 1-1-1-1 1H6.663a3.5 3.5 0 0 1-3.163 2M2.5 9a1 1 0 1 0 0-2 1 1 0 0 0 0 2\"></path></svg></span>\r\n                        ";

        /// <summary>
        /// Browser script added as raw markup in the signed-in view. It registers
        /// /service-worker.js with scope "./" and attaches a click handler to the element with id
        /// "subscribe". It therefore depends on the button emitted just before it keeping that
        /// exact id. When the user grants notification permission, the handler shows a test
        /// notification through the service-worker registration.
        /// </summary>
        private const string NotificationScript = "<script type=\"text/javascript\">\r\n                async function run() {\r\n                    // A service worker must be registered in order to send notifications on iOS\r\n                    const registration = await navigator.serviceWorker.register(\r\n                        \"/service-worker.js\",\r\n                        {\r\n                            scope: \"./\",\r\n                        }\r\n                    );\r\n\r\n                    const button = document.getElementById(\"subscribe\");\r\n                    button.addEventListener(\"click\", async () => {\r\n                        alert(\"Get ready!\");\r\n                        // Triggers popup to request access to send notifications\r\n                        const result = await window.Notification.requestPermission();\r\n\r\n                        // If the user rejects the permission result will be \"denied\"\r\n                        if (result === \"granted\") {\r\n                            // You must use the service worker notification to show the notification\r\n                            // Using new Notification(\"Hello World\", { body: \"My first notification on iOS\"}) does not work on iOS\r\n                            // despite working on other platforms\r\n                            await registration.showNotification(\"Hello World\", {\r\n                                body: \"My first notification on iOS\",\r\n                            });\r\n                        }\r\n                    });\r\n                }\r\n\r\n                run();\r\n            </script>";

        /// <summary>
        /// Reminder switch values are kept on userProfile, so PostData sends them and
        /// GetProfileInfo loads them.
        /// </summary>
        public bool MorningPrayer { get => userProfile.MorningPrayer; set => userProfile.MorningPrayer = value; }
        /// <summary>
        /// Reads and writes userProfile directly, so, like MorningPrayer, it throws if userProfile
        /// is null. BuildRenderTree reads these three properties only inside the branch that
        /// requires a non-null userProfile.
        /// </summary>
        public bool EveningPrayer { get => userProfile.EveningPrayer; set => userProfile.EveningPrayer = value; }
        /// <summary>
        /// Same pass-through as the other two reminder flags. A value changed by its switch is only
        /// sent to the server when a form submit calls PostData.
        /// </summary>
        public bool DailyPsalm { get => userProfile.DailyPsalm; set => userProfile.DailyPsalm = value; }
        /// <summary>
        /// Used after LogIn and LogOut to navigate to the current URI with forceLoad, which reloads
        /// the whole page.
        /// </summary>
        [Inject]
        private NavigationManager NavManager { get; set; }

        /// <summary>
        /// Browser local storage. The login token is written here under the key "authToken", and
        /// the Security and extension helpers called below receive this service.
        /// </summary>
        [Inject]
        private ILocalStorageService _localStorage { get; set; }

        /// <summary>
        /// Shared client for every API call on this page; PostData and GetProfileInfo prepare it
        /// with AddToken before their requests.
        /// </summary>
        [Inject]
        private HttpClient httpClient { get; set; }
        /// <summary>
        /// Source of "APIBaseUrl", which is prefixed to every endpoint path. If the key is absent,
        /// string concatenation with null yields just the path, for example "/api/auth".
        /// </summary>
        [Inject]
        private IConfiguration Configuration { get; set; }
        private bool? _isLoggedIn { get; set; }
        /// <summary>
        /// Chooses the view together with userProfile. It is set in OnInitializedAsync and cleared
        /// by GetProfileInfo when the API returns no profile.
        /// </summary>
        public bool IsLoggedIn { get; set; }

        /// <summary>
        /// Bound two-way to the login form's email and password inputs and posted as-is by LogIn.
        /// The initializer values therefore appear prefilled in those inputs on first render.
        /// </summary>
        public AuthCredentials LogInCredentials { get; set; } =
            new()
            {
                Username = "user@mail.example",               
                Password = "<password>"
            };
        /// <summary>
        /// Message for the info alert at the bottom of the page. The empty initial value keeps the
        /// alert hidden until a handler stores text here.
        /// </summary>
        public string UpdateResult { get; set; } = "";



        /// <summary>
        /// The profile being viewed and edited. It stays null until GetProfileInfo replaces it with
        /// the API result, and every input and switch in the signed-in view writes into this same
        /// instance.
        /// </summary>
        [SupplyParameterFromForm]
        public UserProfile userProfile { get; set; }

        /// <summary>
        /// The sequence numbers passed to the builder must stay the same for each source position
        /// across renders. Blazor diffs render trees by these numbers, so two calls must never
        /// share one. The signed-in branch uses 9–179 and the signed-out branch uses 180–228, so
        /// switching branches is seen as replacing content; the alert after both uses 46–58.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sets the document title to "Profile"; the title text is supplied as the component's
            // ChildContent fragment.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Profile")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.AddMarkupContent(4, PageStyle);
            // Outer gradient container and its padded inner div, opened here for both views; they
            // are closed by the last two CloseElement calls in the method.
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "container p-0 profile-container pt-5 min-vh-100");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "p-4");

            // Both conditions are needed. If the token check passed but loading the profile threw,
            // userProfile is still null, and the login form is shown even though IsLoggedIn is
            // true.
            if (IsLoggedIn && userProfile != null)
            {
                // Summary card
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "border-0 rounded-3 shadow bg-light profile-picture pt-5 pb-4 text-center");
                builder.AddMarkupContent(11, PersonCircleIcon);
                builder.OpenElement(12, "h4");
                builder.AddAttribute(13, "class", "mt-3");
                // userProfile is non-null here, but FirstName and LastName may be null; AddContent
                // with null renders nothing, leaving just the space between them.
                builder.AddContent(14, userProfile?.FirstName);
                builder.AddContent(15, " ");
                builder.AddContent(16, userProfile?.LastName);
                builder.CloseElement();
                builder.AddMarkupContent(17, "\r\n                ");
                builder.OpenElement(18, "p");
                builder.AddAttribute(19, "class", "text-muted");
                builder.AddContent(20, "Joined ");
                // Boxed as object so that one AddContent call can show either the text "unknown"
                // or a number. TimeSpan.Days truncates, so a CreatedDate of 18:00 three days
                // before today gives 2 days 6 hours and displays "Joined 2 days ago". A date in
                // the future would give a negative count.
                object daysSinceJoined = userProfile?.CreatedDate == null
                    ? "unknown"
                    : (DateTime.Today - userProfile.CreatedDate.Value).Days;
                builder.AddContent(21, daysSinceJoined);
                builder.AddContent(22, " days ago");
                builder.CloseElement();
                builder.AddMarkupContent(23, "\r\n\r\n                ");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "fs-5");
                // Three BlazorBootstrap Icon components label the counters; the first uses class
                // ms-0 and the next two ms-3 to space the groups.
                builder.OpenComponent<Icon>(26);
                builder.AddComponentParameter(27, "Color", IconColor.Muted);
                builder.AddComponentParameter(28, "Class", "ms-0");
                builder.AddComponentParameter(29, "Name", IconName.CalendarCheck);
                builder.CloseComponent();
                builder.AddContent(30, " ");
                // The three counts come straight from the loaded profile and are not computed
                // here; a null count renders as empty text.
                builder.AddContent(31, userProfile?.DaysInAppCount);
                builder.AddMarkupContent(32, "\r\n                    ");
                builder.OpenComponent<Icon>(33);
                builder.AddComponentParameter(34, "Color", IconColor.Muted);
                builder.AddComponentParameter(35, "Class", "ms-3");
                builder.AddComponentParameter(36, "Name", IconName.HandThumbsUpFill);
                builder.CloseComponent();
                builder.AddContent(37, "  ");
                builder.AddContent(38, userProfile?.LikeCount);
                builder.AddMarkupContent(39, "\r\n                    ");
                builder.OpenComponent<Icon>(40);
                builder.AddComponentParameter(41, "Color", IconColor.Muted);
                builder.AddComponentParameter(42, "Class", "ms-3");
                builder.AddComponentParameter(43, "Name", IconName.StarFill);
                builder.CloseComponent();
                builder.AddContent(44, "  ");
                builder.AddContent(45, userProfile?.FavouriteCount);
                builder.CloseElement();
                builder.CloseElement();

                // Reminders
                builder.OpenElement(59, "div");
                builder.AddAttribute(60, "class", "border-0 rounded-3 shadow bg-light profile-picture p-4 text-center mt-4");
                builder.OpenElement(61, "form");
                builder.AddAttribute(62, "method", "post");
                // Both the reminder form and the profile form call PostData, which always posts
                // the whole userProfile. Saving either form therefore also sends any unsaved edits
                // made in the other.
                builder.AddAttribute(63, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, PostData));
                // Named events need a name unique within the page, so each of the four forms uses
                // its own name: reminder, profile, logout and login. AddNamedEvent takes no
                // sequence number.
                builder.AddNamedEvent("onsubmit", "reminder-form");
                // Each form carries its own antiforgery token component inside the form element.
                builder.OpenComponent<AntiforgeryToken>(64);
                builder.CloseComponent();
                builder.AddMarkupContent(65, "\r\n                    ");
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "text-center");
                builder.OpenElement(68, "h4");
                builder.AddAttribute(69, "class", "mt-3 mb-4");
                builder.OpenComponent<Icon>(70);
                builder.AddComponentParameter(71, "Color", IconColor.Muted);
                builder.AddComponentParameter(72, "Class", "me-1");
                builder.AddComponentParameter(73, "Name", IconName.Bell);
                builder.CloseComponent();
                builder.AddContent(74, " My reminders");
                builder.CloseElement();
                builder.AddMarkupContent(75, "\r\n                        ");
                builder.OpenElement(76, "div");
                builder.AddAttribute(77, "class", "fs-5 w-75 m-auto fw-bolder");
                // BlazorBootstrap Switch for the morning reminder, with its label set as a
                // parameter.
                builder.OpenComponent<Switch>(78);
                builder.AddComponentParameter(79, "Label", "Morning prayer");
                // The three reminder switches bind to this component's properties, which read and
                // write userProfile, so PostData sends them with the rest of the profile.
                builder.AddComponentParameter(80, "Value", MorningPrayer);
                // The callback assigns through the MorningPrayer property, so the new switch state
                // lands in userProfile.MorningPrayer immediately, before any submit.
                builder.AddComponentParameter(81, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => MorningPrayer = value));
                // ValueExpression tells the input which model field it edits; the expression
                // points at the page property that wraps userProfile.
                builder.AddComponentParameter(82, "ValueExpression", (Expression<Func<bool>>)(() => MorningPrayer));
                builder.CloseComponent();
                builder.AddMarkupContent(83, "\r\n                        ");
                builder.OpenComponent<Switch>(84);
                builder.AddComponentParameter(85, "Label", "Evening prayer");
                // Same three-parameter binding as the morning switch, routed through EveningPrayer
                // into userProfile.
                builder.AddComponentParameter(86, "Value", EveningPrayer);
                builder.AddComponentParameter(87, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => EveningPrayer = value));
                builder.AddComponentParameter(88, "ValueExpression", (Expression<Func<bool>>)(() => EveningPrayer));
                builder.CloseComponent();
                builder.AddMarkupContent(89, "\r\n                        ");
                builder.OpenComponent<Switch>(90);
                builder.AddComponentParameter(91, "Label", "Daily psalm");
                // Same binding again for DailyPsalm.
                builder.AddComponentParameter(92, "Value", DailyPsalm);
                builder.AddComponentParameter(93, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => DailyPsalm = value));
                builder.AddComponentParameter(94, "ValueExpression", (Expression<Func<bool>>)(() => DailyPsalm));
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(95, "\r\n                        ");
                // A plain submit button inside the form element, so clicking it raises the form's
                // onsubmit and calls PostData.
                builder.AddMarkupContent(96, "<button type=\"submit\" class=\"btn btn-primary w-100 mt-4 btn-lg\">Save changes</button>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Notifications
                builder.AddMarkupContent(97, "\r\n            ");
                // The id "subscribe" is the lookup key used by NotificationScript. This button is
                // outside any form, so clicking it submits nothing.
                builder.AddMarkupContent(98, "<button id=\"subscribe\" class=\"btn btn-primary w-100 mt-4 btn-lg\">Subscribe</button>\r\n            ");
                // Emitted after the button so the markup the script looks up already precedes it
                // in the page.
                builder.AddMarkupContent(99, NotificationScript);

                // Profile details
                builder.OpenElement(100, "div");
                // Profile edit card; its form posts through the same PostData handler as the
                // reminders.
                builder.AddAttribute(101, "class", "border-0 rounded-3 shadow bg-light profile-picture p-4 text-center mt-4");
                builder.OpenElement(102, "form");
                builder.AddAttribute(103, "method", "post");
                builder.AddAttribute(104, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, PostData));
                builder.AddNamedEvent("onsubmit", "profile-form");
                builder.OpenComponent<AntiforgeryToken>(105);
                builder.CloseComponent();
                builder.AddMarkupContent(106, "\r\n                    ");
                builder.OpenElement(107, "h3");
                builder.AddAttribute(108, "class", "mb-4");
                builder.OpenComponent<Icon>(109);
                builder.AddComponentParameter(110, "Color", IconColor.Muted);
                builder.AddComponentParameter(111, "Class", "me-1");
                builder.AddComponentParameter(112, "Name", IconName.PersonFill);
                builder.CloseComponent();
                builder.AddContent(113, " Update profile");
                builder.CloseElement();
                builder.AddMarkupContent(114, "\r\n                    ");

                builder.OpenElement(115, "div");
                builder.AddAttribute(116, "class", "input-group mb-3");
                builder.AddMarkupContent(117, EnvelopeAddon);
                builder.OpenElement(118, "div");
                builder.AddAttribute(119, "class", "form-floating");
                builder.OpenComponent<InputText>(120);
                // type and placeholder are not parameters InputText declares; they pass through to
                // the rendered input element as attributes.
                builder.AddComponentParameter(121, "type", "email");
                builder.AddComponentParameter(122, "placeholder", "name@example.com");
                builder.AddComponentParameter(123, "class", "form-control");
                // No null-conditional is used here because the enclosing branch is entered only
                // when userProfile is non-null.
                builder.AddComponentParameter(124, "Value", userProfile.Email);
                // Each keystroke-committed value is written into userProfile.Email at once;
                // nothing reaches the server until a submit runs PostData.
                builder.AddComponentParameter(125, "ValueChanged", EventCallback.Factory.Create<string>(this, value => userProfile.Email = value));
                builder.AddComponentParameter(126, "ValueExpression", (Expression<Func<string>>)(() => userProfile.Email));
                builder.CloseComponent();
                builder.AddMarkupContent(127, "\r\n                            ");
                builder.AddMarkupContent(128, "<label for=\"floatingInput\">Email address</label>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(129, "\r\n\r\n                    ");

                builder.OpenElement(130, "div");
                builder.AddAttribute(131, "class", "input-group mb-3");
                builder.AddMarkupContent(132, PersonAddon);
                builder.OpenElement(133, "div");
                builder.AddAttribute(134, "class", "form-floating");
                builder.OpenComponent<InputText>(135);
                builder.AddComponentParameter(136, "placeholder", "First Name");
                builder.AddComponentParameter(137, "class", "form-control");
                // First name binding, same write-through pattern into userProfile.
                builder.AddComponentParameter(138, "Value", userProfile.FirstName);
                builder.AddComponentParameter(139, "ValueChanged", EventCallback.Factory.Create<string>(this, value => userProfile.FirstName = value));
                builder.AddComponentParameter(140, "ValueExpression", (Expression<Func<string>>)(() => userProfile.FirstName));
                builder.CloseComponent();
                builder.AddMarkupContent(141, "\r\n                            ");
                builder.AddMarkupContent(142, "<label for=\"floatingPassword\">First Name</label>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(143, "\r\n\r\n                    ");

                builder.OpenElement(144, "div");
                builder.AddAttribute(145, "class", "input-group mb-3");
                builder.AddMarkupContent(146, PersonAddon);
                builder.OpenElement(147, "div");
                builder.AddAttribute(148, "class", "form-floating");
                builder.OpenComponent<InputText>(149);
                builder.AddComponentParameter(150, "placeholder", "Last Name");
                builder.AddComponentParameter(151, "class", "form-control");
                // Last name binding, same pattern.
                builder.AddComponentParameter(152, "Value", userProfile.LastName);
                builder.AddComponentParameter(153, "ValueChanged", EventCallback.Factory.Create<string>(this, value => userProfile.LastName = value));
                builder.AddComponentParameter(154, "ValueExpression", (Expression<Func<string>>)(() => userProfile.LastName));
                builder.CloseComponent();
                builder.AddMarkupContent(155, "\r\n                            ");
                builder.AddMarkupContent(156, "<label for=\"floatingPassword\">Last Name</label>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(157, "\r\n\r\n                    ");

                builder.OpenElement(158, "div");
                builder.AddAttribute(159, "class", "input-group mb-3");
                builder.AddMarkupContent(160, BalloonHeartAddon);
                builder.OpenElement(161, "div");
                builder.AddAttribute(162, "class", "form-floating");
                builder.OpenComponent<InputText>(163);
                // The field labelled "Birth Year" reads and writes userProfile.Description; no
                // other field on the page edits Description.
                builder.AddComponentParameter(164, "placeholder", "Birth Year");
                builder.AddComponentParameter(165, "class", "form-control");
                builder.AddComponentParameter(166, "Value", userProfile.Description);
                builder.AddComponentParameter(167, "ValueChanged", EventCallback.Factory.Create<string>(this, value => userProfile.Description = value));
                builder.AddComponentParameter(168, "ValueExpression", (Expression<Func<string>>)(() => userProfile.Description));
                builder.CloseComponent();
                builder.AddMarkupContent(169, "\r\n                            ");
                builder.AddMarkupContent(170, "<label for=\"floatingPassword\">Birth Year</label>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(171, "\r\n\r\n\r\n                    ");
                // Submit button for the profile form, which calls PostData.
                builder.AddMarkupContent(172, "<button class=\"btn btn-primary w-100 py-2\" type=\"submit\" control-id=\"ControlID-update\">Update user profile</button>");
                builder.CloseElement();
                builder.CloseElement();

                // Log out
                builder.OpenElement(173, "form");
                builder.AddAttribute(174, "method", "post");
                builder.AddAttribute(175, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, LogOut));
                builder.AddAttribute(176, "class", "pb-5");
                builder.AddNamedEvent("onsubmit", "logout-form");
                builder.OpenComponent<AntiforgeryToken>(177);
                builder.CloseComponent();
                builder.AddMarkupContent(178, "\r\n                ");
                builder.AddMarkupContent(179, "<button type=\"submit\" class=\"btn btn-dark btn-lg mt-4 shadow-sm w-100 fw-bold\">Log out</button>");
                builder.CloseElement();
            }
            else
            {
                // Signed-out view, shown whenever IsLoggedIn is false or userProfile is null. Its
                // sequence numbers start at 180 so that none collide with numbers used in the
                // signed-in branch.
                builder.OpenElement(180, "div");
                builder.AddAttribute(181, "class", "border-0 rounded-3 shadow bg-light profile-picture pt-5 pb-4 text-center");
                builder.AddMarkupContent(182, ShieldLockIcon);
                builder.OpenElement(183, "form");
                builder.AddAttribute(184, "method", "post");
                // Submitting this form calls LogIn, which posts LogInCredentials as bound by the
                // two inputs below.
                builder.AddAttribute(185, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, LogIn));
                builder.AddAttribute(186, "class", "p-4");
                builder.AddNamedEvent("onsubmit", "login-form");
                builder.OpenComponent<AntiforgeryToken>(187);
                builder.CloseComponent();
                builder.AddMarkupContent(188, "\r\n\r\n                ");
                builder.OpenElement(189, "div");
                builder.AddAttribute(190, "class", "login-area");
                builder.AddAttribute(191, "style", "text-align: center;");
                builder.AddMarkupContent(192, "<h1 class=\"h3 fw-normal text-center\">Log in</h1>\r\n                    ");
                builder.AddMarkupContent(193, "<p class=\"text-muted\">Get your progress</p>\r\n\r\n                    ");

                builder.OpenElement(194, "div");
                builder.AddAttribute(195, "class", "input-group mb-3 mt-4");
                builder.AddMarkupContent(196, EnvelopeAddon);
                builder.OpenElement(197, "div");
                builder.AddAttribute(198, "class", "form-floating");
                builder.OpenComponent<InputText>(199);
                builder.AddComponentParameter(200, "class", "form-control");
                builder.AddComponentParameter(201, "placeholder", "Email address");
                // Username is bound to the field labelled "Email address"; the value is posted
                // exactly as typed.
                builder.AddComponentParameter(202, "Value", LogInCredentials.Username);
                builder.AddComponentParameter(203, "ValueChanged", EventCallback.Factory.Create<string>(this, value => LogInCredentials.Username = value));
                builder.AddComponentParameter(204, "ValueExpression", (Expression<Func<string>>)(() => LogInCredentials.Username));
                builder.CloseComponent();
                builder.AddMarkupContent(205, "\r\n                            ");
                builder.AddMarkupContent(206, "<label for=\"floatingInput\">Email address</label>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(207, "\r\n\r\n                    ");

                builder.OpenElement(208, "div");
                builder.AddAttribute(209, "class", "input-group mb-3");
                builder.AddMarkupContent(210, KeyAddon);
                builder.OpenElement(211, "div");
                builder.AddAttribute(212, "class", "form-floating");
                builder.OpenComponent<InputText>(213);
                builder.AddComponentParameter(214, "class", "form-control");
                builder.AddComponentParameter(215, "placeholder", "Password");
                // type "password" masks the typed characters in the rendered input.
                builder.AddComponentParameter(216, "type", "password");
                builder.AddComponentParameter(217, "Value", LogInCredentials.Password);
                builder.AddComponentParameter(218, "ValueChanged", EventCallback.Factory.Create<string>(this, value => LogInCredentials.Password = value));
                builder.AddComponentParameter(219, "ValueExpression", (Expression<Func<string>>)(() => LogInCredentials.Password));
                builder.CloseComponent();
                builder.AddMarkupContent(220, "\r\n                            ");
                builder.AddMarkupContent(221, "<label for=\"floatingPassword\">Password</label>");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(222, "\r\n\r\n                    ");
                builder.AddMarkupContent(223, "<button type=\"submit\" class=\"btn btn-primary btn-lg mb-4 w-100 d-block\">Log in</button>\r\n                    ");
                // Link to /signup; its text is passed as a ChildContent render fragment with its
                // own builder, numbered 228.
                builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(224);
                builder.AddComponentParameter(225, "class", "btn btn-link");
                builder.AddComponentParameter(226, "href", "/signup");
                builder.AddAttribute(227, "ChildContent", (RenderFragment)(link =>
                    link.AddMarkupContent(228, "\r\n                        Don't have a user? Sign up\r\n                    ")));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Built after both branches, so a message appears in either view. For example, "Log in
            // failed" shows under the login form.
            if (Extensions.HasValue(UpdateResult))
            {
                // BlazorBootstrap Alert with a dismiss control; its child content is a fragment
                // built with its own builder variable.
                builder.OpenComponent<Alert>(46);
                builder.AddComponentParameter(47, "Color", AlertColor.Info);
                builder.AddComponentParameter(48, "Class", "border-0 mt-4 fw-bold shadow-sm");
                builder.AddComponentParameter(49, "Dismissable", true);
                builder.AddAttribute(50, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.OpenComponent<Icon>(51);
                    alert.AddComponentParameter(52, "Class", "me-1");
                    alert.AddComponentParameter(53, "Name", IconName.ExclamationCircleFill);
                    alert.CloseComponent();
                    alert.AddMarkupContent(54, "\r\n                    ");
                    alert.AddContent(55, UpdateResult);
                    alert.AddContent(56, " (");
                    // DateTime.Now is read each time the fragment renders, so the time shown is
                    // that of the latest render, not the moment the result was set.
                    alert.AddContent(57, DateTime.Now);
                    alert.AddMarkupContent(58, ")\r\n                ");
                }));
                builder.CloseComponent();
            }

            // Closes the inner and outer container divs opened before the branch.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Order matters here. GetProfileInfo does nothing unless IsLoggedIn is already true, so
        /// the login check must finish before the profile request starts.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The result comes from the Security helper given local storage; after a forced reload
            // this runs again and picks up a token stored by LogIn.
            IsLoggedIn = await Utils.Security.IsLoggedIn(_localStorage);
            await GetProfileInfo(); 
        }

        /// <summary>
        /// Posts the full userProfile as JSON and records the outcome in UpdateResult. Because it
        /// runs as a form's EventCallback, the page re-renders when it completes, which shows the
        /// alert.
        /// </summary>
        private async Task PostData()
        {
            // AddToken is awaited with local storage before the post, as before every profile
            // request on this page; LogIn posts without calling it.
            await httpClient.AddToken(_localStorage);
            // The endpoint is "APIBaseUrl" + "/api/app/profiles". No try block surrounds the call,
            // so an exception from the request leaves the handler without setting UpdateResult.
            var response = await httpClient.PostAsJsonAsync(Configuration["APIBaseUrl"] + "/api/app/profiles", userProfile);
            // Any 2xx status counts as stored. Every other status sets the failure text, and the
            // response body is not read in either case.
            if (response.IsSuccessStatusCode)
            {
                UpdateResult = "Changes were stored";    
                
            }
            else
            {
                UpdateResult = "Changes were NOT stored!";
            }

        }

        /// <summary>
        /// Loads the current user's profile into userProfile. When IsLoggedIn is false it returns
        /// without a request and leaves userProfile null.
        /// </summary>
        private async Task GetProfileInfo()
        {
            if (IsLoggedIn)
            {               

                await httpClient.AddToken(_localStorage);

                // GetFromJsonAsync throws on a non-success status or unreadable JSON. The catch
                // ends the method with userProfile and IsLoggedIn unchanged, which shows the login
                // form because userProfile is still null.
                try
                {
                    // The endpoint is "APIBaseUrl" + "/api/users/current", deserialized straight
                    // into UserProfile.
                    userProfile = await httpClient.GetFromJsonAsync<UserProfile>(Configuration["APIBaseUrl"] + "/api/users/current");

                    // A successful response whose JSON body is null yields a null profile. That
                    // case is treated as signed out: the flag is cleared and the stored login
                    // state is removed through the LogOut extension.
                    if(userProfile == null)
                    {
                        IsLoggedIn = false;
                        await _localStorage.LogOut();
                    }                   
                }
                catch(Exception ex)
                {

                }
               
            }
        }

        /// <summary>
        /// Posts LogInCredentials to the auth endpoint. On success it stores the returned token and
        /// reloads the page, and OnInitializedAsync then starts from the stored token. On a
        /// non-success status it only sets the failure message.
        /// </summary>
        private async Task LogIn()
        {
            
            // This request is sent before any AddToken call in this method, since no token exists
            // yet.
            HttpResponseMessage response = await httpClient.PostAsJsonAsync(Configuration["APIBaseUrl"] + "/api/auth", LogInCredentials);

            if (response.IsSuccessStatusCode)
            {
                // The message is set before the body is parsed. If parsing throws, the handler
                // still ends showing "Logged in" even though no token was stored.
                UpdateResult = "Logged in";
                try
                {
                    // The response body must deserialize into AuthToken; its lowercase token
                    // property is the value saved below.
                    var authToken = await response.Content.ReadFromJsonAsync<AuthToken>();


                    if (authToken != null)
                    {
                        // Stored under the key "authToken" in browser local storage, which keeps
                        // the login state across page reloads.
                        await _localStorage.SetItemAsync("authToken", authToken.token);
                        await _localStorage.GetItemAsync<string>("authToken");
                        UpdateResult = "Logged in";
                        // The client is prepared again now that a token is stored, before the page
                        // is reloaded.
                        await httpClient.AddToken(_localStorage);
                        StateHasChanged();
                        // forceLoad reloads the browser page, so this component instance and
                        // UpdateResult are discarded. The new instance rechecks login and fetches
                        // the profile from scratch.
                        NavManager.NavigateTo(NavManager.Uri, forceLoad: true);

                    }
                }
                catch(Exception ex)
                {

                }
               

            }
            else
            {
                // A non-success status from the auth endpoint leaves local storage untouched; the
                // response body is not read.
                UpdateResult = "Log in failed";
            }
        }

        /// <summary>
        /// Clears the stored login state through the local-storage LogOut extension, then forces a
        /// full reload. The new page instance finds no login and renders the login form.
        /// </summary>
        private async Task LogOut()
        {
            await _localStorage.LogOut();
            StateHasChanged();
            // As in LogIn, the reload drops all in-memory state, including userProfile and any
            // unsaved edits.
            NavManager.NavigateTo(NavManager.Uri, forceLoad: true);
        }


    }
}
